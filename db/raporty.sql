-- Raporty: the reports database (ParametryUslugi.StringPolaczeniaRaportow).
-- Plain T-SQL; run inside the catalog Raporty. Apart from the connection tests
-- (SERVERPROPERTY, @@VERSION) only the drawing list is read. No seed data.

-- Drawings of a project: PROJEKT = project code (as in Globe PROJEKTY), RYSUNEK = drawing code
-- (Odbicie.Rysunek, up to 50 characters), OPIS = description.
-- Read only by 004 RejestrKodow/InformatorKodow.DajOpisRysunku, which Odbicie's check
-- (RejestrOdbic/Odbicie.cs:632) calls with the project and the drawing. DajKody reads K_BKODY only.
CREATE TABLE RYSUNKI (
    PROJEKT varchar(20) NOT NULL,
    RYSUNEK varchar(50) NOT NULL,
    OPIS nvarchar(200) NOT NULL DEFAULT ''
)
GO
