/*
 * Holds twelve settings in plain fields, each written by its own one-line setter.
 */
namespace YZtRp0gHVrYGbXIsbwq
{
    /// <summary>
    /// The settings that ByteBufferLicenseProvider's InvokeTargetSet wrappers write; each value is
    /// kept under the letter of its wrapper.
    /// </summary>
    internal class ConfigurationSurface
    {
        /// <summary>
        /// Nothing else in this class reads these fields.
        /// </summary>
        internal bool BoolA, BoolB, BoolC, BoolD, BoolE, BoolF, BoolG, BoolH, BoolI;

        internal string StringA, StringB;

        internal int IntA;

        /// <summary>
        /// None of the setters validates its value, and a later call simply overwrites the earlier
        /// one.
        /// </summary>
        internal void U8EoPdlBe(bool value) { BoolA = value; }
        internal void fc(string value) { StringA = value; }
        internal void MQ8g6Tib1v(string value) { StringB = value; }
        internal void wUogFePB4e(bool value) { BoolB = value; }
        internal void fg(bool value) { BoolC = value; }
        internal void fh(bool value) { BoolD = value; }
        internal void MCdg8gj0oU(bool value) { BoolE = value; }
        internal void onHg9osuwI(bool value) { BoolF = value; }
        internal void rj2g5xPHuT(bool value) { BoolG = value; }
        internal void MZpgXdvRym(bool value) { BoolH = value; }
        /// <summary>
        /// This setter is the only one taking an int, and IntA is the only field it writes.
        /// </summary>
        internal void vh9gDFI9oN(int value) { IntA = value; }
        internal void SbwgEjrJhM(bool value) { BoolI = value; }
    }
}
