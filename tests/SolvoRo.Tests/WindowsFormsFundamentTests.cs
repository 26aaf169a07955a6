/*
 * Tests pieces of the Fundament library without a service or database: a message collection's
 * status, a message's round trip through DataContractSerializer, the date-time field's empty
 * value, and the embedded images.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using SolvoRo.WindowsForms.Fundament;
using SolvoRo.WindowsForms.Fundament.Kontrolki;
using SolvoRo.WindowsForms.Fundament.Properties;
using Xunit;

namespace SolvoRo.Tests
{
    public class WindowsFormsFundamentTests
    {
        [Fact]
        public void KomunikatyStatusIsTheWorstMessageAndEmptyIsTrue()
        {
            var komunikaty = new Komunikaty();
            // An empty collection has the Prawda status, which ranks above Bledny.
            Assert.Equal((int)RodzajeKomunikatu.Prawda, komunikaty.Status);
            Assert.True(komunikaty.Status > Komunikat.StatusKomunikatu.Bledny);

            komunikaty.Add(new Komunikat(RodzajeKomunikatu.Ok, "ok", null));
            komunikaty.Add(new Komunikat(RodzajeKomunikatu.Wazne, "brak", "opis"));
            // Status follows the worst message added. After Ok and Wazne it is Wazne, which no
            // longer ranks above Bledny.
            Assert.Equal((int)RodzajeKomunikatu.Wazne, komunikaty.Status);
            Assert.False(komunikaty.Status > Komunikat.StatusKomunikatu.Bledny);
            // A null description is stored as an empty string.
            Assert.Equal(string.Empty, komunikaty[0].Opis);

            // The constructor rejects Brak as a message kind.
            Assert.Throws<ArgumentOutOfRangeException>(() => new Komunikat(RodzajeKomunikatu.Brak, "x", "y"));
        }

        [Fact]
        public void KomunikatSurvivesDataContractSerialization()
        {
            var k = new Komunikat(RodzajeKomunikatu.Błąd, "tytuł", "opis");
            // The description is changed after construction, so the round trip has to keep the
            // edited text.
            k.Opis += " dalej";
            var serializer = new DataContractSerializer(typeof(Komunikaty));
            var strumien = new MemoryStream();
            serializer.WriteObject(strumien, new Komunikaty { k });
            strumien.Position = 0;
            var kopia = ((Komunikaty)serializer.ReadObject(strumien))[0];
            Assert.Equal(RodzajeKomunikatu.Błąd, kopia.Rodzaj);
            Assert.Equal("tytuł", kopia.Tytul);
            Assert.Equal("opis dalej", kopia.Opis);
            // The Gid survives too, so the copy identifies the same message.
            Assert.Equal(k.Gid, kopia.Gid);
        }

        [Fact]
        public void PoleDatyICzasuTakesTheMinimumDateAsEmpty()
        {
            using (var pole = new PoleDatyICzasu())
            {
                pole.WartoscDateTime = new DateTime(2030, 5, 6, 14, 30, 0);
                Assert.Equal(new DateTime(2030, 5, 6, 14, 30, 0), pole.Wartosc);
                // DateTime.MinValue counts as no value, so Wartosc becomes null.
                pole.WartoscDateTime = DateTime.MinValue;
                Assert.Null(pole.Wartosc);
            }
        }

        [Fact]
        public void LibraryImagesLoadFromResources()
        {
            Assert.Equal(16, Resources.Blad_16.Width);
            Assert.NotNull(Resources.Horyzont);
        }
    }
}
