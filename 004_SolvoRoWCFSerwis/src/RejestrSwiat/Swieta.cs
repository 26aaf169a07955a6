/*
 * Decides whether a given day is a holiday and which description goes with it, using month/day
 * rules that repeat every year plus a list of single dated entries. The list is the class itself.
 * Every constructor first fills it with a built-in table of entries labelled "Wielkanoc", "Boże
 * Ciało" and one other. The two constructors that take a database source then append the rows of
 * table K_SWIETA. Each query method tests its own fixed yearly rules first and only then scans the
 * list, returning the first matching entry's description. Both Odswiez overloads append without
 * clearing, so repeating a call adds the same rows again.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using SolvoRo.Fundament;

namespace SolvoRo.WCF.Serwis.RejestrSwiat
{
    /// <summary>
    /// Inherits Collection&lt;Swieto&gt;, so callers can also Add, Remove or Clear entries
    /// directly. Both query methods read whatever the list holds at the moment of the call.
    /// </summary>
    public class Swieta : Collection<Swieto>
    {
        #region --- konstruktory ---

        /// <summary>
        /// Fills the list with the built-in entries only, and touches no database. Days that are
        /// not covered by a fixed month/day rule are found only if they appear in that table.
        /// </summary>
        public Swieta()
        {
            DodajSwietaStale();
        }

        /// <summary>
        /// The built-in entries go in first and the database rows after them. On a date present in
        /// both, the lookup loops return the built-in description, because they stop at the first
        /// match. A failure to connect or query propagates out of the constructor.
        /// </summary>
        public Swieta(String pStringPolaczenia)
        {
            DodajSwietaStale();
            Odswiez(pStringPolaczenia);
        }

        /// <summary>
        /// Same order as the string overload: built-in table first, then rows read through the
        /// caller's connection. That connection must already be open, because
        /// Odswiez(SqlConnection) never opens it.
        /// </summary>
        public Swieta(SqlConnection pPolaczenie)
        {
            DodajSwietaStale();
            Odswiez(pPolaczenie);
        }

        #endregion

        #region --- metody ---

        /// <summary>
        /// Convenience overload for callers that only need the yes/no answer. The description found
        /// by the full overload is thrown away.
        /// </summary>
        public Boolean CzyDzienSwiateczny(DateTime? pDzien)
        {
            // Needed only because C# requires a variable for the out argument. Its value is never
            // read.
            String Dummy;

            return CzyDzienSwiateczny(pDzien, out Dummy);
        }

        /// <summary>
        /// Returns true and sets pOpis on the first rule that matches, checking the fixed yearly
        /// rules before the list. This rule set is narrower than the one in CzyDzienJestSwiateczny.
        /// Here month 12 covers only days 25 and 26, and there is no rule for month 1 day 6, month
        /// 8 day 15 or month 11. For example, a day with Month 11 and Day 11 is true here only if
        /// the list holds an entry for that exact date.
        /// </summary>
        public Boolean CzyDzienSwiateczny(DateTime? pDzien, out String pOpis)
        {
            // Set before any test, so a null input or a miss always leaves pOpis as an empty
            // string and never unassigned.
            pOpis = string.Empty;

            // A null day matches nothing and falls through to return false.
            if (pDzien != null)
            {
                // Fixed rules compare only Month and Day, so they match in every year, and the
                // time of day plays no part. They run before the list scan. On a day that both a
                // rule and a list entry cover, the rule's text is the one returned.
                if (pDzien.Value.Month == 1 && pDzien.Value.Day == 1)
                {
                    pOpis = "Nowy rok";
                    return true;
                }

                // One rule covers two consecutive days. Both Day 25 and Day 26 of Month 12 return
                // the same description.
                if (pDzien.Value.Month == 12 && (pDzien.Value.Day == 25 || pDzien.Value.Day == 26))
                {
                    pOpis = "Boże narodzenie";
                    return true;
                }

                if (pDzien.Value.Month == 5 && pDzien.Value.Day == 1)
                {
                    pOpis = "Święto pracy";
                    return true;
                }

                if (pDzien.Value.Month == 5 && pDzien.Value.Day == 3)
                {
                    pOpis = "Konstytucji 3 maja";
                    return true;
                }

                // Linear scan in list order: built-in entries first, then database rows in the
                // order they were added. Only the first entry with the same date supplies pOpis,
                // so later duplicates are never seen. An empty list simply leaves the answer at
                // false.
                foreach (Swieto s in this)
                {
                    // Both sides are cut to .Date, so a stored entry matches a query day whatever
                    // the time parts on either side are. Unlike the fixed rules, this compares the
                    // year too.
                    if (s.Dzien.Date == pDzien.Value.Date)
                    {
                        pOpis = s.Opis;
                        return true;
                    }
                }
            }

            // Reached for null input, or when neither a fixed rule nor a list entry matched the
            // day.
            return false;
        }

        /// <summary>
        /// Yes/no wrapper over the wider rule set in the overload below. The description is
        /// discarded.
        /// </summary>
        public Boolean CzyDzienJestSwiateczny(DateTime? pDzien)
        {
            String Dummy;

            return CzyDzienJestSwiateczny(pDzien, out Dummy);
        }

        /// <summary>
        /// Same algorithm as CzyDzienJestSwiateczny's sibling CzyDzienSwiateczny: fixed month/day
        /// rules first, then the list scan. The rule set here is larger. It adds month 1 day 6,
        /// month 8 day 15, and month 11 days 1 and 11, and extends month 12 to days 24, 25 and 26.
        /// The two methods can therefore disagree on the same input. For example, Month 12 Day 24
        /// gives true here and, unless a list entry matches, false there.
        /// </summary>
        public Boolean CzyDzienJestSwiateczny(DateTime? pDzien, out String pOpis)
        {
            pOpis = string.Empty;

            if (pDzien != null)
            {
                if (pDzien.Value.Month == 1 && pDzien.Value.Day == 1)
                {
                    pOpis = "Nowy rok";
                    return true;
                }

                // Present only in this method. CzyDzienSwiateczny has no rule for Month 1 Day 6.
                if (pDzien.Value.Month == 1 && pDzien.Value.Day == 6)
                {
                    pOpis = "Święto Trzech Króli";
                    return true;
                }

                if (pDzien.Value.Month == 5 && pDzien.Value.Day == 1)
                {
                    pOpis = "Święto pracy";
                    return true;
                }

                if (pDzien.Value.Month == 5 && pDzien.Value.Day == 3)
                {
                    pOpis = "Konstytucji 3 maja";
                    return true;
                }

                // Also present only in this method, as are the two Month 11 rules that follow.
                if (pDzien.Value.Month == 8 && pDzien.Value.Day == 15)
                {
                    pOpis = "Wniebowzięcie Najświętszej Maryi Panny";
                    return true;
                }

                if (pDzien.Value.Month == 11 && pDzien.Value.Day == 1)
                {
                    pOpis = "Wszystkich świętych";
                    return true;
                }

                if (pDzien.Value.Month == 11 && pDzien.Value.Day == 11)
                {
                    pOpis = "Narodowe Święto Niepodległości";
                    return true;
                }

                // Three consecutive days share one description. Day 24 is included here but not in
                // CzyDzienSwiateczny's Month 12 rule.
                if (pDzien.Value.Month == 12 && (pDzien.Value.Day == 24 || pDzien.Value.Day == 25
                                                 || pDzien.Value.Day == 26))
                {
                    pOpis = "Boże narodzenie";
                    return true;
                }

                // Same first-match scan as in CzyDzienSwiateczny. It runs only after every fixed
                // rule above has failed.
                foreach (Swieto s in this)
                {
                    if (s.Dzien.Date == pDzien.Value.Date)
                    {
                        pOpis = s.Opis;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Appends the built-in dated entries, each built from a parsed date, a description and a
        /// Guid. The method never clears or checks for existing items, so calling it again on the
        /// same instance adds every entry a second time. Lookups would still find the same first
        /// match, but Count and enumeration grow. Entries cover a limited run of years; a movable
        /// day outside that run is found only if a database row supplies it.
        /// </summary>
        public void DodajSwietaStale()
        {
            // DateTime.Parse reads each string with the current culture. Each result carries no
            // time part, so it compares cleanly with .Date in the lookup loops. Every Swieto gets
            // its own Guid literal, passed through as-is.
            Add(new Swieto(DateTime.Parse("1991-03-31"), "Wielkanoc",
                           new Guid("411c82f7-718b-425e-a371-5bbd804fd880")));
            Add(new Swieto(DateTime.Parse("1991-04-01"), "Wielkanoc",
                           new Guid("8449b1df-9aa6-4e28-8e4f-b80d900edf1a")));
            Add(new Swieto(DateTime.Parse("1991-05-30"), "Boże Ciało",
                           new Guid("41f95fd7-54a8-4e07-a81b-4a4c45e61a4c")));
            Add(new Swieto(DateTime.Parse("1992-04-19"), "Wielkanoc",
                           new Guid("246691af-37b0-4175-a5be-634104d0068b")));
            Add(new Swieto(DateTime.Parse("1992-04-20"), "Wielkanoc",
                           new Guid("ca33845a-d287-47a8-9211-088e599607e2")));
            Add(new Swieto(DateTime.Parse("1992-06-18"), "Boże Ciało",
                           new Guid("1b9f21d6-f8a3-4bb0-b426-9848149a51df")));
            Add(new Swieto(DateTime.Parse("1993-04-11"), "Wielkanoc",
                           new Guid("00184c45-16ab-49cd-8377-aecf53bb58ab")));
            Add(new Swieto(DateTime.Parse("1993-04-12"), "Wielkanoc",
                           new Guid("368c9fba-bab6-42c9-b818-4fa288c7504a")));
            Add(new Swieto(DateTime.Parse("1993-06-10"), "Boże Ciało",
                           new Guid("589bb674-322f-4e71-8c7d-0bc8551a11bb")));
            Add(new Swieto(DateTime.Parse("1994-04-03"), "Wielkanoc",
                           new Guid("8daff749-4569-4619-944e-794ad8d0e8f9")));
            Add(new Swieto(DateTime.Parse("1994-04-04"), "Wielkanoc",
                           new Guid("5a614074-53e3-4eee-9603-878b1df643f6")));
            Add(new Swieto(DateTime.Parse("1994-06-02"), "Boże Ciało",
                           new Guid("63772e89-1cbd-4a5c-9d9f-0182854a1e01")));
            Add(new Swieto(DateTime.Parse("1995-04-16"), "Wielkanoc",
                           new Guid("97ff95b2-9e5a-4db8-a4db-871d49c8a45a")));
            Add(new Swieto(DateTime.Parse("1995-04-17"), "Wielkanoc",
                           new Guid("771c43c3-a8d4-44fb-90eb-c9a0b731a58b")));
            Add(new Swieto(DateTime.Parse("1995-06-15"), "Boże Ciało",
                           new Guid("7d1fe557-a2e4-4f75-8a11-54178fbe51a9")));
            Add(new Swieto(DateTime.Parse("1996-04-07"), "Wielkanoc",
                           new Guid("1cd8edaa-2b0e-4cc2-86a3-706992d5c19a")));
            Add(new Swieto(DateTime.Parse("1996-04-08"), "Wielkanoc",
                           new Guid("ce8646b4-3d43-4427-ae3d-13e516560d42")));
            Add(new Swieto(DateTime.Parse("1996-06-06"), "Boże Ciało",
                           new Guid("1f019919-cb06-4afc-bfb4-c5e3675befe6")));
            Add(new Swieto(DateTime.Parse("1997-03-30"), "Wielkanoc",
                           new Guid("42e48902-3ec5-4417-bc9a-1c1c275bc625")));
            Add(new Swieto(DateTime.Parse("1997-03-31"), "Wielkanoc",
                           new Guid("b39488e0-3021-4dba-8dd2-a0a5bd85f8c0")));
            Add(new Swieto(DateTime.Parse("1997-05-29"), "Boże Ciało",
                           new Guid("7e3c29e8-a934-43ee-ad23-85a9b7e9721c")));
            Add(new Swieto(DateTime.Parse("1998-04-12"), "Wielkanoc",
                           new Guid("842ac5a6-e52c-48c0-a812-713f0dce9182")));
            Add(new Swieto(DateTime.Parse("1998-04-13"), "Wielkanoc",
                           new Guid("40d3ea88-d033-4a13-9d1e-a156a67781c9")));
            Add(new Swieto(DateTime.Parse("1998-06-11"), "Boże Ciało",
                           new Guid("8843988b-92a3-4e99-b2e0-d1bd177fc425")));
            Add(new Swieto(DateTime.Parse("1999-04-04"), "Wielkanoc",
                           new Guid("789b20a2-c124-4273-a3e5-4da886597f3e")));
            Add(new Swieto(DateTime.Parse("1999-04-05"), "Wielkanoc",
                           new Guid("5a814c76-f9bd-41a2-978b-d6c83502b882")));
            Add(new Swieto(DateTime.Parse("1999-06-03"), "Boże Ciało",
                           new Guid("254cface-411c-457e-884b-7e63101b2a9f")));
            Add(new Swieto(DateTime.Parse("2000-04-23"), "Wielkanoc",
                           new Guid("f396869f-689a-4c60-b7a8-0743b5b1ab9d")));
            Add(new Swieto(DateTime.Parse("2000-04-24"), "Wielkanoc",
                           new Guid("517ad8e7-6051-4233-abb5-95c44c91ecee")));
            Add(new Swieto(DateTime.Parse("2000-06-22"), "Boże Ciało",
                           new Guid("cd592a8e-01dd-4681-8e3e-34404ce900c0")));
            Add(new Swieto(DateTime.Parse("2001-04-15"), "Wielkanoc",
                           new Guid("c5aca049-10f3-44cf-b4e6-6ee8b11176eb")));
            Add(new Swieto(DateTime.Parse("2001-04-16"), "Wielkanoc",
                           new Guid("be4dda15-792a-42dd-a78e-b60702139597")));
            Add(new Swieto(DateTime.Parse("2001-06-14"), "Boże Ciało",
                           new Guid("4bf2dbe9-543e-4901-a7ad-94bb3b835725")));
            Add(new Swieto(DateTime.Parse("2002-03-31"), "Wielkanoc",
                           new Guid("615beb75-3c6b-4b60-9fee-2825a98920b4")));
            Add(new Swieto(DateTime.Parse("2002-04-01"), "Wielkanoc",
                           new Guid("426c2714-f5b3-46dd-8270-4eb67036a46d")));
            Add(new Swieto(DateTime.Parse("2002-05-30"), "Boże Ciało",
                           new Guid("22f3ee61-ddaa-4c91-9cd0-17bc44898d0f")));
            Add(new Swieto(DateTime.Parse("2003-04-20"), "Wielkanoc",
                           new Guid("3c39b873-c86c-41a4-a709-25929239c383")));
            Add(new Swieto(DateTime.Parse("2003-04-21"), "Wielkanoc",
                           new Guid("aed46f51-5df8-404a-a737-267aee81a0d1")));
            Add(new Swieto(DateTime.Parse("2003-06-19"), "Boże Ciało",
                           new Guid("2d969965-db13-43c0-a4d0-9b52a7ca1a88")));
            Add(new Swieto(DateTime.Parse("2004-04-11"), "Wielkanoc",
                           new Guid("d23545d8-4a9f-470a-8617-963789e766df")));
            Add(new Swieto(DateTime.Parse("2004-04-12"), "Wielkanoc",
                           new Guid("fc794559-c61b-40c6-8498-10826fba4156")));
            Add(new Swieto(DateTime.Parse("2004-06-10"), "Boże Ciało",
                           new Guid("620ded4d-b86f-4685-8fcd-df43b489a946")));
            Add(new Swieto(DateTime.Parse("2005-03-27"), "Wielkanoc",
                           new Guid("8444b9a3-bf49-4608-996b-7ed2c3ba8a00")));
            Add(new Swieto(DateTime.Parse("2005-03-28"), "Wielkanoc",
                           new Guid("1516e005-90a1-42cc-8730-750da3a24fda")));
            Add(new Swieto(DateTime.Parse("2005-05-26"), "Boże Ciało",
                           new Guid("2450cdd1-42dc-40c4-a732-e84a7b337740")));
            Add(new Swieto(DateTime.Parse("2006-04-16"), "Wielkanoc",
                           new Guid("5a603b68-4ee7-48b9-af19-46b07e0f1684")));
            Add(new Swieto(DateTime.Parse("2006-04-17"), "Wielkanoc",
                           new Guid("77c0311b-b09c-4589-869e-c51cea4f0856")));
            Add(new Swieto(DateTime.Parse("2006-06-15"), "Boże Ciało",
                           new Guid("7e52e395-b925-467c-892c-e26c752b639b")));
            Add(new Swieto(DateTime.Parse("2007-04-08"), "Wielkanoc",
                           new Guid("6af0654c-c0fe-4a76-92fe-5d816a877b17")));
            Add(new Swieto(DateTime.Parse("2007-04-09"), "Wielkanoc",
                           new Guid("425c6c82-197f-4df1-a873-6c4c1285a74f")));
            Add(new Swieto(DateTime.Parse("2007-06-07"), "Boże Ciało",
                           new Guid("661bf49e-a916-4d60-8fdd-46a6225932b8")));
            Add(new Swieto(DateTime.Parse("2008-03-23"), "Wielkanoc",
                           new Guid("70fb0212-b940-45c7-b4a2-d17b0814d29e")));
            Add(new Swieto(DateTime.Parse("2008-03-24"), "Wielkanoc",
                           new Guid("f9b2cc14-f086-4174-a4c7-ea97e165724f")));
            Add(new Swieto(DateTime.Parse("2008-05-22"), "Boże Ciało",
                           new Guid("35fb619e-1718-40a6-a3e7-5739e4331e15")));
            Add(new Swieto(DateTime.Parse("2009-04-12"), "Wielkanoc",
                           new Guid("756f0294-a38a-47b6-9654-8d798b5bede1")));
            Add(new Swieto(DateTime.Parse("2009-04-13"), "Wielkanoc",
                           new Guid("42e4f02b-5a48-4d49-850b-e9aab6640dd1")));
            Add(new Swieto(DateTime.Parse("2009-06-11"), "Boże Ciało",
                           new Guid("3afe8365-3d90-4f18-a504-222bf99feb01")));
            Add(new Swieto(DateTime.Parse("2010-04-04"), "Wielkanoc",
                           new Guid("7783deb8-6dda-442b-9183-3d0e14a06003")));
            Add(new Swieto(DateTime.Parse("2010-04-05"), "Wielkanoc",
                           new Guid("325144f0-119d-4193-93e6-e35bd8a0d835")));
            Add(new Swieto(DateTime.Parse("2010-06-03"), "Boże Ciało",
                           new Guid("8715fb70-d3c9-4655-a35d-1d0aa030ab60")));
            Add(new Swieto(DateTime.Parse("2011-04-24"), "Wielkanoc",
                           new Guid("c76fdd72-3159-4f92-9830-1c48e91451e2")));
            Add(new Swieto(DateTime.Parse("2011-04-25"), "Wielkanoc",
                           new Guid("796d49ab-bd25-4efc-9109-121c59a37a35")));
            Add(new Swieto(DateTime.Parse("2011-06-23"), "Boże Ciało",
                           new Guid("4e9165e4-7ff5-47fc-b057-1e715c92955e")));
            Add(new Swieto(DateTime.Parse("2012-04-08"), "Wielkanoc",
                           new Guid("7bd3ee80-28d2-40e9-b121-1b7e880ef2fb")));
            Add(new Swieto(DateTime.Parse("2012-04-09"), "Wielkanoc",
                           new Guid("5c20de00-7d34-4044-963a-4e3c9fc7bd61")));
            Add(new Swieto(DateTime.Parse("2012-06-07"), "Boże Ciało",
                           new Guid("8f975e71-54fb-41d3-8bd8-2b8b2cd35ffe")));
            Add(new Swieto(DateTime.Parse("2013-03-31"), "Wielkanoc",
                           new Guid("5742e476-39c2-473c-841b-ef7df812446f")));
            Add(new Swieto(DateTime.Parse("2013-04-01"), "Wielkanoc",
                           new Guid("0de86b6f-2307-4f48-a226-07eae0fc8070")));
            Add(new Swieto(DateTime.Parse("2013-05-30"), "Boże Ciało",
                           new Guid("7e4b6757-ee72-4690-96c2-2ec76bcee0cb")));
            Add(new Swieto(DateTime.Parse("2014-04-20"), "Wielkanoc",
                           new Guid("9ad3bd67-6116-49ff-92bf-e896598b42ca")));
            Add(new Swieto(DateTime.Parse("2014-04-21"), "Wielkanoc",
                           new Guid("3f1c67cf-6393-4787-a9bb-88f58984d448")));
            Add(new Swieto(DateTime.Parse("2014-06-19"), "Boże Ciało",
                           new Guid("b3f759c9-454e-4ee1-b1f0-18496d8a7a98")));
            Add(new Swieto(DateTime.Parse("2015-04-05"), "Wielkanoc",
                           new Guid("f9e3b54c-3d2d-4bbd-87dc-f4fa6f1b40f0")));
            Add(new Swieto(DateTime.Parse("2015-04-06"), "Wielkanoc",
                           new Guid("d7e2fd9a-bcb7-455e-893b-55bd19879c81")));
            Add(new Swieto(DateTime.Parse("2015-06-04"), "Boże Ciało",
                           new Guid("666bbc8b-fac2-4a4f-a10a-617c800d7f60")));
            Add(new Swieto(DateTime.Parse("2016-03-27"), "Wielkanoc",
                           new Guid("d3e9780c-5167-45f5-a5e9-7976b2f95e12")));
            Add(new Swieto(DateTime.Parse("2016-03-28"), "Wielkanoc",
                           new Guid("e07868df-88f1-4bcf-b1ea-c01ea067b04e")));
            Add(new Swieto(DateTime.Parse("2016-05-26"), "Boże Ciało",
                           new Guid("46e3963e-6cb3-4531-a435-cda02550ac56")));
            Add(new Swieto(DateTime.Parse("2017-04-16"), "Wielkanoc",
                           new Guid("f09e8cd6-4abe-4f27-aa97-e8d22c452d6b")));
            Add(new Swieto(DateTime.Parse("2017-04-17"), "Wielkanoc",
                           new Guid("9e48b27d-e07e-4e5a-a0df-71a9f52b057c")));
            Add(new Swieto(DateTime.Parse("2017-06-15"), "Boże Ciało",
                           new Guid("b80faef8-5e0f-4cd8-9535-803f5a272920")));
            Add(new Swieto(DateTime.Parse("2018-04-01"), "Wielkanoc",
                           new Guid("659d96b0-2e80-494b-ba83-4c574ecb8caf")));
            Add(new Swieto(DateTime.Parse("2018-04-02"), "Wielkanoc",
                           new Guid("11770a97-f711-4c7f-9bcd-a0281e9c4c32")));
            Add(new Swieto(DateTime.Parse("2018-05-31"), "Boże Ciało",
                           new Guid("3465e757-48cf-442a-bdf6-82fd6f98fa11")));
            Add(new Swieto(DateTime.Parse("2019-04-21"), "Wielkanoc",
                           new Guid("e6028486-179f-456a-97f8-c0c973a3eddf")));
            Add(new Swieto(DateTime.Parse("2019-04-22"), "Wielkanoc",
                           new Guid("7301990a-d097-4903-8577-16a22f3c75a7")));
            Add(new Swieto(DateTime.Parse("2019-06-20"), "Boże Ciało",
                           new Guid("ee903d66-7fdb-4446-a675-107c126c7268")));
            Add(new Swieto(DateTime.Parse("2020-04-12"), "Wielkanoc",
                           new Guid("d3c40046-95f7-4a26-82ac-7ae0eee5722b")));
            Add(new Swieto(DateTime.Parse("2020-04-13"), "Wielkanoc",
                           new Guid("36cc0213-ea3b-4ed1-b0f2-5dd3e0259056")));
            Add(new Swieto(DateTime.Parse("2020-06-11"), "Boże Ciało",
                           new Guid("7e9323b8-3cb5-45cf-a305-2459674acd5b")));
            Add(new Swieto(DateTime.Parse("2021-04-04"), "Wielkanoc",
                           new Guid("52fbe611-ddf5-4783-94bb-91a2f4d15f59")));
            Add(new Swieto(DateTime.Parse("2021-04-05"), "Wielkanoc",
                           new Guid("1b9c90f8-d956-4875-8252-14276faa4dc1")));
            Add(new Swieto(DateTime.Parse("2021-06-03"), "Boże Ciało",
                           new Guid("2e19f19d-2799-4004-b182-941e1ce7ab52")));
            Add(new Swieto(DateTime.Parse("2022-04-17"), "Wielkanoc",
                           new Guid("ce518759-73a6-405f-b215-c7053980a556")));
            Add(new Swieto(DateTime.Parse("2022-04-18"), "Wielkanoc",
                           new Guid("1a6ae711-8cc2-4f78-b700-a52babdb764b")));
            Add(new Swieto(DateTime.Parse("2022-06-16"), "Boże Ciało",
                           new Guid("c55a7588-e273-40d8-afc5-6faa765f7ec4")));
            Add(new Swieto(DateTime.Parse("2023-04-09"), "Wielkanoc",
                           new Guid("28f68379-7829-4ae5-bf51-f388104fac59")));
            Add(new Swieto(DateTime.Parse("2023-04-10"), "Wielkanoc",
                           new Guid("378f4435-f6eb-4dcc-abef-46a99411eee1")));
            Add(new Swieto(DateTime.Parse("2023-06-08"), "Boże Ciało",
                           new Guid("49aafe66-4a08-4111-b422-49578ca77508")));
            Add(new Swieto(DateTime.Parse("2024-03-31"), "Wielkanoc",
                           new Guid("8d5a81aa-83d2-4a7f-90d2-6a91211dfb25")));
            Add(new Swieto(DateTime.Parse("2024-04-01"), "Wielkanoc",
                           new Guid("22b6fa1e-1fa7-4bcb-9cb6-aa810f6d48b5")));
            Add(new Swieto(DateTime.Parse("2024-05-30"), "Boże Ciało",
                           new Guid("a50e3adc-4825-4c35-ae22-663ea493e20a")));
            Add(new Swieto(DateTime.Parse("2025-04-20"), "Wielkanoc",
                           new Guid("00c8279a-1553-4ff6-88a2-cdd30297ef33")));
            Add(new Swieto(DateTime.Parse("2025-04-21"), "Wielkanoc",
                           new Guid("9e6237c7-6ce7-4802-b6da-733cf92e61a6")));
            Add(new Swieto(DateTime.Parse("2025-06-19"), "Boże Ciało",
                           new Guid("bf5eac38-4d55-446c-9cfd-f3b97631c883")));
            Add(new Swieto(DateTime.Parse("2026-04-05"), "Wielkanoc",
                           new Guid("e2e76120-c770-40a0-858f-0ed312831421")));
            Add(new Swieto(DateTime.Parse("2026-04-06"), "Wielkanoc",
                           new Guid("229362fb-42c8-417c-aedc-5a3f9c8847c8")));
            Add(new Swieto(DateTime.Parse("2026-06-04"), "Boże Ciało",
                           new Guid("671f8458-a3f5-42a2-981e-66ce95b3c4cf")));
            Add(new Swieto(DateTime.Parse("2027-03-28"), "Wielkanoc",
                           new Guid("062f96d8-16b1-422f-ab89-0c05f8c574bc")));
            Add(new Swieto(DateTime.Parse("2027-03-29"), "Wielkanoc",
                           new Guid("5db15933-dbc5-497b-92e9-c6da47a6996c")));
            Add(new Swieto(DateTime.Parse("2027-05-27"), "Boże Ciało",
                           new Guid("e95fb4de-97da-4b20-a73c-a8ea5408f7eb")));
            Add(new Swieto(DateTime.Parse("2028-04-16"), "Wielkanoc",
                           new Guid("c310b0f7-7c82-4230-a943-c40ca146bf24")));
            Add(new Swieto(DateTime.Parse("2028-04-17"), "Wielkanoc",
                           new Guid("e8045419-c78b-4a07-8189-c9ad5a5ed044")));
            Add(new Swieto(DateTime.Parse("2028-06-15"), "Boże Ciało",
                           new Guid("51633b98-ae64-4cb8-914e-9dbf2cde5bcf")));
            Add(new Swieto(DateTime.Parse("2029-04-01"), "Wielkanoc",
                           new Guid("44ed8266-3d7f-469b-8312-57ae11ca8892")));
            Add(new Swieto(DateTime.Parse("2029-04-02"), "Wielkanoc",
                           new Guid("8fc75c17-ffa3-481c-bef6-925e66c1e0a6")));
            Add(new Swieto(DateTime.Parse("2029-05-31"), "Boże Ciało",
                           new Guid("9e24b0c2-8595-4230-aa49-b8bf0d791024")));
            Add(new Swieto(DateTime.Parse("2030-04-21"), "Wielkanoc",
                           new Guid("10c317b7-44d6-484b-95f4-d2e07330ae22")));
            Add(new Swieto(DateTime.Parse("2030-04-22"), "Wielkanoc",
                           new Guid("7614d2f8-6b22-4a5d-ad38-1a77b8976a7c")));
            Add(new Swieto(DateTime.Parse("2030-06-20"), "Boże Ciało",
                           new Guid("344d8ba3-5fd6-4aff-9d67-819492120b18")));
            Add(new Swieto(DateTime.Parse("2031-04-13"), "Wielkanoc",
                           new Guid("f06a9ca8-31cf-4a38-9fc8-507bca302446")));
            Add(new Swieto(DateTime.Parse("2031-04-14"), "Wielkanoc",
                           new Guid("483fa2a1-b5c3-4b74-9026-8fe83af7088f")));
            Add(new Swieto(DateTime.Parse("2031-06-12"), "Boże Ciało",
                           new Guid("3743bf30-9dcc-41b8-829e-7d3841a5fc92")));
            Add(new Swieto(DateTime.Parse("2032-03-28"), "Wielkanoc",
                           new Guid("7a5a0b59-0297-445b-9d61-1c85131f26a7")));
            Add(new Swieto(DateTime.Parse("2032-03-29"), "Wielkanoc",
                           new Guid("54dd6768-4042-4555-9ea4-732a3eff904f")));
            Add(new Swieto(DateTime.Parse("2032-05-27"), "Boże Ciało",
                           new Guid("0414bf5d-8675-4816-b83d-e736a7d5dde7")));
            Add(new Swieto(DateTime.Parse("2033-04-17"), "Wielkanoc",
                           new Guid("fa01cd97-0e91-4e72-a918-e1f5beba4261")));
            Add(new Swieto(DateTime.Parse("2033-04-18"), "Wielkanoc",
                           new Guid("1cd7ca80-d188-460c-af96-bae5f8975fe6")));
            Add(new Swieto(DateTime.Parse("2033-06-16"), "Boże Ciało",
                           new Guid("f2509e5c-d62f-483e-b6c9-4e2677f4b581")));
            Add(new Swieto(DateTime.Parse("2034-04-09"), "Wielkanoc",
                           new Guid("8b102f06-4690-451e-98fe-31290fb65a5b")));
            Add(new Swieto(DateTime.Parse("2034-04-10"), "Wielkanoc",
                           new Guid("fbb4f2f5-e2cd-4abe-87cd-58e117fbe733")));
            Add(new Swieto(DateTime.Parse("2034-06-08"), "Boże Ciało",
                           new Guid("b8d85daf-f797-4e68-8904-ae96e21ba68f")));
            Add(new Swieto(DateTime.Parse("2035-03-25"), "Wielkanoc",
                           new Guid("68a7df16-605c-4b8e-a79e-53802f3358cf")));
            Add(new Swieto(DateTime.Parse("2035-03-26"), "Wielkanoc",
                           new Guid("4c3dd646-f7fd-4ee2-8c6b-a13371c0ffb5")));
            Add(new Swieto(DateTime.Parse("2035-05-24"), "Boże Ciało",
                           new Guid("f93bd625-a57c-4adc-acd2-4e6c7f36330a")));
            Add(new Swieto(DateTime.Parse("2036-04-13"), "Wielkanoc",
                           new Guid("1fd437f6-3357-4811-867f-cc7e66e01531")));
            Add(new Swieto(DateTime.Parse("2036-04-14"), "Wielkanoc",
                           new Guid("fb79ec77-0408-4dcd-bf79-22224ff13d18")));
            Add(new Swieto(DateTime.Parse("2036-06-12"), "Boże Ciało",
                           new Guid("8c964a71-cd30-4398-8c0a-fb04df64b15a")));
            Add(new Swieto(DateTime.Parse("2037-04-05"), "Wielkanoc",
                           new Guid("85572e4b-b3a1-4baf-88ad-b00130410be8")));
            Add(new Swieto(DateTime.Parse("2037-04-06"), "Wielkanoc",
                           new Guid("feecfcaf-8aba-465f-bde2-1ec4976dfa5e")));
            Add(new Swieto(DateTime.Parse("2037-06-04"), "Boże Ciało",
                           new Guid("b841ff7e-ec24-4fb7-ae9c-ddbf00a4881e")));
            Add(new Swieto(DateTime.Parse("2038-04-25"), "Wielkanoc",
                           new Guid("28d06102-dda3-48a1-96a8-0f4b8e223c1a")));
            Add(new Swieto(DateTime.Parse("2038-04-26"), "Wielkanoc",
                           new Guid("df88ff72-9e5e-4c18-a6e6-2e789048e8dd")));
            Add(new Swieto(DateTime.Parse("2038-06-24"), "Boże Ciało",
                           new Guid("c7bf0f61-c87b-4ad6-be37-3af56b3c33a0")));
            Add(new Swieto(DateTime.Parse("2039-04-10"), "Wielkanoc",
                           new Guid("28636aab-5448-4f6c-b98e-d1e80fc208c3")));
            Add(new Swieto(DateTime.Parse("2039-04-11"), "Wielkanoc",
                           new Guid("d6915f7f-5847-4fb3-92c9-e27c8f17d088")));
            Add(new Swieto(DateTime.Parse("2039-06-09"), "Boże Ciało",
                           new Guid("d682e16e-41e0-42d3-a5ec-d6113dddfd5a")));
            Add(new Swieto(DateTime.Parse("2040-04-01"), "Wielkanoc",
                           new Guid("e57b8f87-52ec-4aab-88c8-489173e6dfa6")));
            Add(new Swieto(DateTime.Parse("2040-04-02"), "Wielkanoc",
                           new Guid("2a1e0638-137d-4b28-8c83-8cb3aadf6764")));
            Add(new Swieto(DateTime.Parse("2040-05-31"), "Boże Ciało",
                           new Guid("14dd4ef9-65a7-4821-9edf-3f66d6a812ac")));
            // Added after the yearly run, so the list is not in date order. Order matters only for
            // which description wins on a duplicated date, since lookups scan linearly.
            Add(new Swieto(DateTime.Parse("2018-11-12"), "100 lecie niepodległości",
                           new Guid("29cda9c8-0c02-4e45-b130-903d4df94458")));
        }

        /// <summary>
        /// Opens its own connection from the string and disposes it, together with the command and
        /// reader, when the using blocks end, including on exceptions. Rows are appended after
        /// whatever the list already holds. Connection or query errors propagate to the caller, and
        /// rows added before the failure stay in the list.
        /// </summary>
        public void Odswiez(String pStringPolaczenia)
        {
            // The connection exists only within this block. Callers never see it and have nothing
            // to close.
            using (SqlConnection Polaczenie = new SqlConnection(pStringPolaczenia))
            {
                // Must come before ExecuteReader, which requires an open connection.
                Polaczenie.Open();

                // Ascending DATA order means the database rows are appended in date order. The
                // earlier built-in entries keep their place ahead of them.
                String Zapytanie = "SELECT * FROM K_SWIETA ORDER BY DATA";

                using (SqlCommand Komenda = new SqlCommand(Zapytanie, Polaczenie))
                {
                    using (SqlDataReader Wynik = Komenda.ExecuteReader())
                    {
                        // Each Read advances one row. An empty table adds nothing and leaves the
                        // built-in entries untouched.
                        while (Wynik.Read())
                        {
                            // Columns are read by name, so the table must provide DATA, OPIS and
                            // GID. The DajDB* helpers come from SolvoRo.Fundament. The date helper
                            // returns DateTime?, which lets the null test below drop rows without
                            // a date.
                            DateTime? Data = Wynik["DATA"].DajDBDateTimeNullable();
                            String Opis = Wynik["OPIS"].DajDBString();
                            Guid Gid = Wynik["GID"].DajDBGuid();

                            // Rows whose date came back null are skipped entirely, so they never
                            // reach the lookup loops. Their description and Guid are read but
                            // discarded.
                            if (Data != null)
                            {
                                Add(new Swieto(Data.Value, Opis, Gid));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses a connection owned by the caller, which must already be open. The method neither
        /// opens nor closes it; only the command and reader it creates are disposed. Like the
        /// string overload, it appends without clearing, and errors propagate with any rows already
        /// added left in place.
        /// </summary>
        public void Odswiez(SqlConnection pPolaczenie)
        {
            // Same query as the string overload: rows are appended in ascending DATA order after
            // the existing entries.
            String Zapytanie = "SELECT * FROM K_SWIETA ORDER BY DATA";

            // Creates the command on the caller's connection. Nothing here sets a transaction or
            // timeout.
            using (SqlCommand Komenda = new SqlCommand(Zapytanie, pPolaczenie))
            {
                // While this reader is open, the caller's connection is busy with it. The using
                // block ends the reader before control returns, even on an exception.
                using (SqlDataReader Wynik = Komenda.ExecuteReader())
                {
                    while (Wynik.Read())
                    {
                        DateTime? Data = Wynik["DATA"].DajDBDateTimeNullable();
                        String Opis = Wynik["OPIS"].DajDBString();
                        Guid Gid = Wynik["GID"].DajDBGuid();

                        // Same filter as the other overload: a row whose DATA helper returned null
                        // is dropped.
                        if (Data != null)
                        {
                            // Appended at the end, so an existing entry with the same date keeps
                            // priority in the lookup loops.
                            Add(new Swieto(Data.Value, Opis, Gid));
                        }
                    }
                }
            }
        }

        #endregion
    }
}
