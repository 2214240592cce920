-- The table of a database media library (DB:<ODBC connect string>/<table>/<base folders>), PostgreSQL.
-- One row per track, found by LOCATION: the file, relative to the first base folder (or absolute).
-- Saving fills the columns it knows by name; a library of this table loads them back.
CREATE TABLE proppfrexx_tracks (
    LOCATION  varchar(1024) PRIMARY KEY,
    GUID      varchar(36),
    TITLE     varchar(255),
    ARTIST    varchar(255),
    ALBUM     varchar(255),
    GENRE     varchar(100),
    YEAR      varchar(10),
    DURATION  integer,      -- milliseconds
    BPM       real,
    ENTRYTYPE varchar(20)   -- the track type by name (Jingle, News, ...)
);
