-- Globe: the projects database (ParametryUslugi.StringPolaczeniaGlobe).
-- Plain T-SQL; run inside the catalog Globe. Apart from the connection tests
-- (SERVERPROPERTY, @@VERSION) only the project list is read. No seed data.

-- Projects: PROJEKT = project code (Odbicie.Projekt, up to 20 characters), OPIS = description.
-- Read only by 004 RejestrKodow/InformatorKodow.DajOpisProjektuGLOBE, which Odbicie's check
-- (RejestrOdbic/Odbicie.cs:601) calls for an activity's project. DajKody reads K_BKODY only.
CREATE TABLE PROJEKTY (
    PROJEKT varchar(20) NOT NULL PRIMARY KEY,
    OPIS nvarchar(200) NOT NULL DEFAULT ''
)
GO
