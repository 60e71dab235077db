/*
 * Gives lazy access to the assembly's embedded resources through one shared ResourceManager and
 * loads a single bitmap from them. The ResourceManager property builds the manager on its first
 * read and caches it in a static field. LoadBitmap goes through that property and passes the
 * Culture value, so its lookup follows whatever culture was last assigned there.
 */
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using ProcessMemoryTools;

namespace MusicManager.Properties
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	internal class Resources
	{
		/// <summary>
		/// Built on the first read of ResourceManager and reused by every later call.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;

		/// <summary>
		/// Null until Culture is set; GetObject given a null culture looks the resource up for the
		/// current UI culture.
		/// </summary>
		private static global::System.Globalization.CultureInfo resourceCulture;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal Resources()
		{
		}
        
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					global::System.Resources.ResourceManager resourceManager = new global::System.Resources.ResourceManager("MusicManager.Properties.Resources", typeof(global::MusicManager.Properties.Resources).Assembly);
					resourceMan = resourceManager;
				}
				return resourceMan;
			}
		}
        
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => resourceCulture;
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set => resourceCulture = value;
		}
        
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Drawing.Bitmap LoadBitmap()
		{
			// The resource name comes from DecryptString(0). If no resource matches, GetObject
			// returns null and the cast yields a null Bitmap; an object of another type makes the
			// cast throw InvalidCastException.
			object obj = ResourceManager.GetObject(ProcessMemoryHelper.DecryptString(0), resourceCulture);
			return (global::System.Drawing.Bitmap)obj;
		}
	}
}
