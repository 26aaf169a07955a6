-- Komax: the main database (ParametryUslugi.StringPolaczeniaKomax).
-- Plain T-SQL, one statement per batch; run inside the catalog Komax.
-- Every table the code touches, with the columns it uses, typed as the code reads and writes
-- them. Never smallint, tinyint, bigint or real: DajDBInt, DajDBBoolean, DajDBDecimal and
-- DajDBDouble (002 RozszerzeniaCSharp.Baza.cs) throw on short, byte, long and float.
-- Dates kept as text are char(8) 'yyyyMMdd' ('' = open ended); NREWID is numeric(10,0)
-- everywhere (Sesja.cs reads it with GetDecimal, ParametryDniRozszerzenia.cs casts to decimal).
-- No seed data: tests seed their own rows.

-- Time register (one row per arrival RODZAJ 4, exit RODZAJ 1 or activity RODZAJ 2).
-- Written by 004 RejestrOdbic/Odbicie.cs (DELETE, INSERT, UPDATE by GID) and
-- RejestrOdbic/MenadzerOdbic.cs (acceptance UPDATE); read by RejestrOdbic/InformatorOdbic.cs,
-- RejestrOdbic/MenadzerOdbic.cs, RejestrNadgodzin/InformatorNadgodzin.cs (CZAS50, CZAS100
-- through DajDBDouble, hence float minutes); rows of the DormaKaba import deleted by
-- Integracja/PrzetwarzanieKartAllalix.cs (KTO = 'DORKA'). DZIEN is the date at midnight.
-- AKCEPTACJE must not be NULL: MenadzerOdbic.cs prepends '@GID,' with +.
CREATE TABLE K_RCP2016_ODBICIA (
    GID uniqueidentifier NOT NULL PRIMARY KEY,
    NREWID numeric(10,0) NOT NULL,
    DZIEN datetime NOT NULL,
    RODZAJ int NOT NULL,
    GODZINAOD datetime,
    GODZINADO datetime,
    CZAS float NOT NULL DEFAULT 0,
    CZAS50 float NOT NULL DEFAULT 0,
    CZAS100 float NOT NULL DEFAULT 0,
    CZASNOC float NOT NULL DEFAULT 0,
    CZASNORMA float NOT NULL DEFAULT 0,
    CZYNNOSC varchar(10) NOT NULL DEFAULT '',
    PROJEKT varchar(20) NOT NULL DEFAULT '',
    MIEJSCE varchar(10) NOT NULL DEFAULT '',
    KOMPLET varchar(10) NOT NULL DEFAULT '',
    RYSUNEK varchar(50) NOT NULL DEFAULT '',
    KTO varchar(50) NOT NULL DEFAULT '',
    AKCEPTACJE varchar(max) NOT NULL DEFAULT '',
    AKCEPTUJACYDNIA uniqueidentifier NOT NULL DEFAULT '00000000-0000-0000-0000-000000000000',
    AKCEPRACJAADMINISTRATORA bit NOT NULL DEFAULT 0,
    AKCEPTACJAKADR bit NOT NULL DEFAULT 0,
    AKCEPTACJAKIEROWNIKA bit NOT NULL DEFAULT 0,
    AKCEPTACJAPRACOWNIKA bit NOT NULL DEFAULT 0
)
GO

-- Legacy mirror of activities, keyed by the GID of the K_RCP2016_ODBICIA row.
-- Written by 004 RejestrOdbic/Odbicie.cs (INSERTUPDATE_K_ERCP: UPDATE by GID, else INSERT);
-- deleted by RejestrOdbic/MenadzerOdbic.cs and Integracja/PrzetwarzanieKartAllalix.cs.
-- Nothing reads it back. Dates are 'yyyyMMdd', GOD/GDO 'HHmm', SUMA/G50/G100/GNOCNE/GNORMA
-- 'hh:mm' or '', KOMPLET is sent as a decimal, ID/IDKAR as the GID's text.
CREATE TABLE K_ERCP (
    GID uniqueidentifier NOT NULL,
    ID varchar(36),
    IDKAR varchar(36),
    NREWID numeric(10,0) NOT NULL,
    DZIEN char(8) NOT NULL,
    DZIENOD char(8),
    DZIENDO char(8),
    GOD char(4),
    GDO char(4),
    SUMA varchar(5),
    G50 varchar(5),
    G100 varchar(5),
    GNOCNE varchar(5),
    GNORMA varchar(5),
    SUMA_G int,
    SUMA_M int,
    CZYNNOSC varchar(10),
    MIEJSCE varchar(10),
    NRZLEC varchar(20),
    RYSUNEK varchar(50),
    KOMPLET numeric(10,0),
    KTO varchar(50)
)
GO

-- Login sessions. Written and read by 004 Sesja.cs (typed getters: GetDateTime, GetDateTime,
-- GetGuid, GetString, GetDecimal, so these types are exact).
CREATE TABLE K_RCP2016_SESJE (
    GID uniqueidentifier NOT NULL PRIMARY KEY,
    DATA_NAWIAZANIA datetime NOT NULL,
    DATA_WYGASNIECIA datetime NOT NULL,
    KARTA nvarchar(50) NOT NULL DEFAULT '',
    NREWID numeric(10,0) NOT NULL
)
GO

-- Service tickets. Written by 004 RejestrZgloszen/Zgloszenie.cs (INSERT, UPDATE, DELETE by GID);
-- read by RejestrZgloszen/InformatorZgloszen.cs into Zgloszenie(SqlDataReader).
-- STATUS holds StatusyZgloszenia; rows are selected with STATUS > Int32.MinValue.
CREATE TABLE K_RCP2016_ZGLOSZENIA (
    GID uniqueidentifier NOT NULL PRIMARY KEY,
    ARCHIWALNE bit NOT NULL DEFAULT 0,
    DATA datetime,
    DATA_ZMIANY datetime,
    STATUS int NOT NULL DEFAULT 0,
    TYTUL nvarchar(250) NOT NULL DEFAULT '',
    MIEJSCE nvarchar(250) NOT NULL DEFAULT '',
    ZGLASZAJACY nvarchar(250) NOT NULL DEFAULT '',
    ZMIENIAJACY nvarchar(250) NOT NULL DEFAULT '',
    OPIS nvarchar(max) NOT NULL DEFAULT '',
    REALIZACJA nvarchar(max) NOT NULL DEFAULT ''
)
GO

-- Persons. Read by 004 RejestrKierownikow/InformatorKierownikow.cs (GID, IMIE, NAZWISKO through
-- a LEFT JOIN), ParametryDniRozszerzenia.cs (direct casts: (string)IMIE, (string)NAZWISKO,
-- (Guid)GID, (decimal)NREWID, hence NOT NULL and these exact types) and
-- Integracja/PrzetwarzanieKartAllalix.cs (IMIE, NAZWISKO; DATRUM, SPRUM = termination date
-- 'yyyyMMdd' or '' and its reason); also Serwis.Sesje.cs (the session's user) and
-- RejestrPracownikow/InformatorPracownikow.cs (the employee list).
CREATE TABLE K_OSOBY (
    NREWID numeric(10,0) NOT NULL PRIMARY KEY,
    GID uniqueidentifier NOT NULL,
    IMIE nvarchar(50) NOT NULL DEFAULT '',
    NAZWISKO nvarchar(80) NOT NULL DEFAULT '',
    DATRUM char(8) NOT NULL DEFAULT '',
    SPRUM nvarchar(100) NOT NULL DEFAULT ''
)
GO

-- External identities of persons: card, domain user, role flags (RoleUzytkownika: Pracownik 1,
-- Kierownik 2, Kadry 4, Place 8, Ksiegowosc 16, Administrator 32), project.
-- Read by 004 RejestrKierownikow/InformatorKierownikow.cs (NREWID, ZEWN_ROLA; ZEWN_ROLA must
-- exist only here, it is unqualified in that query), Integracja/PrzetwarzanieKartAllalix.cs
-- (ZEWN_KARTA, ZEWN_PROJEKT) and 003 OParametryUslugi.cs (ZEWN_KARTA, ZEWN_USER: card test);
-- the login (Serwis.Sesje.cs, InicjujSesje) resolves cards and users here.
CREATE TABLE K_OSOBY1 (
    NREWID numeric(10,0) NOT NULL PRIMARY KEY,
    ZEWN_ROLA int NOT NULL DEFAULT 0,
    ZEWN_KARTA nvarchar(50) NOT NULL DEFAULT '',
    ZEWN_USER nvarchar(100) NOT NULL DEFAULT '',
    ZEWN_PROJEKT varchar(20) NOT NULL DEFAULT ''
)
GO

-- Employment contracts, valid from DU to DR ('yyyyMMdd'; DR '' = open ended).
-- Read by 004 Serwis.cs (ZN), ParametryDniRozszerzenia.cs and Integracja/PrzetwarzanieKartAllalix.cs
-- (ZN 'U' = office worker, CZYNAPROJEKTACH <= 0 / DajDBBoolean, PION, ETAT, KALENDARZ = symbol of
-- the shared calendar in K_DNI) and by the Platan stand-in's UmowaOPrace(reader):
-- CharakterPracyKod = ZN, Etat = ETAT, Kalendarz = KALENDARZ,
-- WymiarGodzinowyDniaUrlopu = WYMIARDNIA minutes (the daily hour measure; 480 = 8:00).
CREATE TABLE K_K1 (
    NREWID numeric(10,0) NOT NULL,
    DU char(8) NOT NULL,
    DR char(8) NOT NULL DEFAULT '',
    ZN varchar(2) NOT NULL DEFAULT '',
    CZYNAPROJEKTACH int NOT NULL DEFAULT 0,
    PION varchar(10) NOT NULL DEFAULT '',
    ETAT numeric(6,3) NOT NULL DEFAULT 1,
    KALENDARZ varchar(10) NOT NULL DEFAULT '',
    WYMIARDNIA int NOT NULL DEFAULT 480
)
GO

-- Absences from DATAOD to DATADO ('yyyyMMdd'; DATADO '' = open ended where the code allows it),
-- KODNIE = absence code of group 51 in K_BKODY ('569' does not count as an absence).
-- Read by 004 Serwis.cs (KODNIE), ParametryDniRozszerzenia.cs and
-- Integracja/PrzetwarzanieKartAllalix.cs, and by the Platan stand-in's Nieobecnosc(reader):
-- NumerEwidencyjny = NREWID, DataOd/DataDo, NieobecnoscKod = KODNIE,
-- IloscGodzinIMinutZatrudnienia = MINUTY (minutes of a partial absence; 0 = the whole day).
CREATE TABLE K_NIEOBEC (
    NREWID numeric(10,0) NOT NULL,
    DATAOD char(8) NOT NULL,
    DATADO char(8) NOT NULL DEFAULT '',
    KODNIE varchar(3) NOT NULL,
    MINUTY int NOT NULL DEFAULT 0
)
GO

-- Code lists: KODNUM = group (51 absences, 138 activities, 140 places, 141 sets), KODSYMB = code,
-- TRESC = description. Read by 004 ParametryDniRozszerzenia.cs (group 51, LEFT JOIN on the
-- trimmed upper-case code) and by RejestrKodow/InformatorKodow.cs (DajKody for Serwis.DajKody and
-- the absence list in Serwis.cs; DajOpisKodu for Odbicie's check of groups 138 and 140).
CREATE TABLE K_BKODY (
    KODNUM int NOT NULL,
    KODSYMB varchar(10) NOT NULL,
    TRESC nvarchar(200) NOT NULL DEFAULT ''
)
GO

-- Calendars and schedules, one row per month OKRES 'yyyyMM': NREWID 0 with NUMER = calendar
-- symbol (K_K1.KALENDARZ) for a shared calendar, or the employee's NREWID with NUMER '*' for
-- the employee's own schedule. Read by 004 ParametryDniRozszerzenia.cs and by the Platan
-- stand-in (KalendarzHarmonogram(reader), InformatorKalendarzyHarmonogramow.Daj...Async).
-- Day columns: one 4-character 'hhmm' block per day of the month (day n at characters
-- 4n-3..4n, the form 004 InformatorKalendarzyHarmonogramow.DajGodzine reads; blank or '-1' =
-- no value): GODZINY = planned hours (PlanowanaPracaGodzin; '0000' = day off),
-- GODZINYOD = planned start, GODZINYDO = planned end.
CREATE TABLE K_DNI (
    NREWID numeric(10,0) NOT NULL,
    NUMER varchar(10) NOT NULL,
    OKRES char(6) NOT NULL,
    GODZINY varchar(124) NOT NULL DEFAULT '',
    GODZINYOD varchar(124) NOT NULL DEFAULT '',
    GODZINYDO varchar(124) NOT NULL DEFAULT ''
)
GO

-- Public holidays. Read by 004 RejestrSwiat/Swieta.cs (DATA through DajDBDateTimeNullable,
-- OPIS through DajDBString, GID through DajDBGuid, which needs uniqueidentifier or NULL).
CREATE TABLE K_SWIETA (
    DATA datetime,
    OPIS nvarchar(100),
    GID uniqueidentifier
)
GO

-- Vendor configuration values. Read by 004 Integracja/PrzetwarzanieKartAllalix.cs
-- (IDKONF through DajDBString then Guid.Parse, compared with lower-case Guid literals;
-- WARTOSC = tolerance in minutes through DajIntlDB, an int).
CREATE TABLE K_PLATKONF (
    IDKONF varchar(36) NOT NULL PRIMARY KEY,
    NAZWA nvarchar(100) NOT NULL DEFAULT '',
    WARTOSC int NOT NULL DEFAULT 0
)
GO

-- Raw DormaKaba card-reader punches: one row per punch at DATA (date and time),
-- KIERUNEK 1 = in, 2 = out. Read only by the Platan stand-in's SwatOdbicDormakaba.SwatajAsync,
-- which pairs a person's punches of a day into arrival/exit pairs
-- (004 Integracja/PrzetwarzanieKartAllalix.cs, ImportujOdbiciaDormaKabaAsync).
CREATE TABLE K_ODBICIA_ZEGARA (
    NREWID numeric(10,0) NOT NULL,
    DATA datetime NOT NULL,
    KIERUNEK int NOT NULL
)
GO

-- Daily work schedule, one row per employee and day; GODZINA_* as 'hh:mm' (two-digit hours).
-- Read only through usp_KP_Harmonogramy below.
CREATE TABLE K_HARMONOGRAMY (
    NREWID numeric(10,0) NOT NULL,
    DATA datetime NOT NULL,
    GODZINA_ROZPOCZECIA varchar(5) NOT NULL DEFAULT '',
    GODZINA_ZAKONCZENIA varchar(5) NOT NULL DEFAULT ''
)
GO

-- Schedule of one month (@Miesiac) of the current year. @Typ 1 with @Nrewid 0 = all employees;
-- otherwise (@Typ 2, or @Typ 1 with a number) the employee @Nrewid only.
-- Called by 004 RejestrKalendarzyHarmonogramow/InformatorKalendarzyHarmonogramow.cs
-- (reads Nrewid via DajDBInt, Data via DajDBDateTime, Godzina_Rozpoczecia and
-- Godzina_Zakonczenia parsed as 'hh:mm')
-- and ParametryDniRozszerzenia.cs (exec usp_KP_Harmonogramy 1,@MIESIAC,@NREWID with 0; reads
-- DATA, Godzina_Rozpoczecia, Godzina_Zakonczenia, NREWID).
CREATE PROCEDURE usp_KP_Harmonogramy @Typ int, @Miesiac int, @Nrewid int
AS
SELECT NREWID AS Nrewid, DATA AS Data, GODZINA_ROZPOCZECIA AS Godzina_Rozpoczecia, GODZINA_ZAKONCZENIA AS Godzina_Zakonczenia
FROM K_HARMONOGRAMY
WHERE YEAR(DATA) = YEAR(GETDATE()) AND MONTH(DATA) = @Miesiac AND ((@Typ = 1 AND @Nrewid = 0) OR NREWID = @Nrewid)
ORDER BY NREWID, DATA
GO
