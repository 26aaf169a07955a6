-- Globe: the projects database (ParametryUslugi.StringPolaczeniaGlobe).
-- Plain T-SQL; run inside the catalog Globe. Apart from the connection tests
-- (SERVERPROPERTY, @@VERSION) only the project list is read. No seed data.

-- Projects: PROJEKT = project code (Odbicie.Projekt, up to 20 characters), OPIS = description.
-- Read only by code still to be written: 004 InformatorKodow.DajOpisProjektuGLOBE
-- (called at RejestrOdbic/Odbicie.cs:601 to check an activity's project) and
-- DajKody for RodzajeKodow.Projekty.
CREATE TABLE PROJEKTY (
    PROJEKT varchar(20) NOT NULL PRIMARY KEY,
    OPIS nvarchar(200) NOT NULL DEFAULT ''
)
GO
