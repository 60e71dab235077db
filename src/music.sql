-- The music database (music.sdf), made from this file where it is missing, one statement at a time.
-- Text compares without regard to case, as in SQL Server Compact. tb_track and tblSongs read the
-- songs table.
CREATE TABLE Directories (DirectoryID INTEGER PRIMARY KEY AUTOINCREMENT, Path nvarchar(255) COLLATE NOCASE);
CREATE TABLE PhotoDirectories (DirectoryID INTEGER PRIMARY KEY AUTOINCREMENT, Path nvarchar(255) COLLATE NOCASE);
CREATE TABLE tb_artist (artistid INTEGER PRIMARY KEY AUTOINCREMENT, title nvarchar(50) COLLATE NOCASE);
CREATE TABLE tb_album (albumid INTEGER PRIMARY KEY AUTOINCREMENT, title nvarchar(50) COLLATE NOCASE, album_artist nvarchar(50) COLLATE NOCASE, path nvarchar(255) COLLATE NOCASE, invalid bit NOT NULL DEFAULT 0);
CREATE TABLE tblGenres (GenreID INTEGER PRIMARY KEY AUTOINCREMENT, Title nvarchar(50) COLLATE NOCASE);
CREATE TABLE songs (SongID INTEGER PRIMARY KEY AUTOINCREMENT, Title nvarchar(50) COLLATE NOCASE, AlbumID int, ArtistID int, GenreID int, FileName nvarchar(255) COLLATE NOCASE, Track int, Duration bigint, Comment nvarchar(255) COLLATE NOCASE, PublishYear nvarchar(4) COLLATE NOCASE, LastTimePlayed datetime, Played int, Modified datetime, Created datetime, Valid bit);
CREATE VIEW tb_track AS SELECT * FROM songs;
CREATE VIEW tblSongs AS SELECT * FROM songs;
CREATE TABLE PlayLists (PlaylistID INTEGER PRIMARY KEY AUTOINCREMENT, Title nvarchar(50) COLLATE NOCASE, RandomSelect bit, CanAdd bit, MaxSongs int, DefaultPlayList bit, Statistic bit, FullControl bit, ShowAll bit, CanPause bit);
CREATE TABLE PlayListSongs (PlaylistID int, SongID int, SongOrder INTEGER PRIMARY KEY AUTOINCREMENT)
