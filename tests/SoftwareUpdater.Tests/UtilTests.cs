/*
 * Tests the Hash, Json, Option and Require helpers. The MD5 and SHA-256 of a string and of a file
 * with the same text agree, and hashing a deleted file throws ArgumentException. Json round-trips
 * a Package and refuses empty text, Option.Create turns only null into an empty option, and
 * Require.That throws for false.
 */
using System;
using System.IO;
using Common.Contracts;
using Common.Util;
using SoftwareUpdater.Shared.Models;
using Xunit;

namespace SoftwareUpdater.Tests
{
    public class UtilTests
    {
        [Fact]
        public void HashesStringsAndFilesAndRefusesAMissingFile()
        {
            string path = Path.GetTempFileName();
            System.IO.File.WriteAllText(path, "abc");

            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Hash.Md5FromString("abc"));
            // The file holds the same three characters, written as UTF-8 without a byte order
            // mark, so both forms must give identical digests.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Hash.Md5FromFile(path));
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", Hash.Sha256FromString("abc"));
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", Hash.Sha256FromFile(path));

            System.IO.File.Delete(path);
            // The path still names the deleted temp file, and both file hashers must throw
            // ArgumentException for it.
            Assert.Throws<ArgumentException>(() => Hash.Md5FromFile(path));
            Assert.Throws<ArgumentException>(() => Hash.Sha256FromFile(path));
        }

        [Fact]
        public void JsonRoundTripsAndRefusesEmptyText()
        {
            Package package = new Package { Version = "1.2", File = new Shared.Models.File { Md5 = "abc", Url = "http://127.0.0.1/f" } };

            Package copy = Json.Deserialize<Package>(Json.Serialize(package));

            Assert.Equal("1.2", copy.Version);
            Assert.Equal("abc", copy.File.Md5);
            Assert.Equal("http://127.0.0.1/f", copy.File.Url);
            // Empty text is refused with ArgumentException rather than yielding a default Package.
            Assert.Throws<ArgumentException>(() => Json.Deserialize<Package>(string.Empty));
        }

        [Fact]
        public void OptionCreateGivesSomeForAValueAndNoneForNull()
        {
            IOption<string> some = Option.Create("x");
            IOption<string> none = Option.Create<string>(null);

            Assert.True(some.HasValue);
            Assert.Equal("x", some.Value);
            Assert.False(none.HasValue);
            // Zero is a value, not a missing one: only null gives an empty option.
            Assert.True(Option.Create(0).HasValue);
        }

        [Fact]
        public void RequireThatRefusesFalseInBothForms()
        {
            Require.That(true);
            Require.That(() => true, "kept");

            Assert.Throws<ArgumentException>(() => Require.That(false));
            // The message passed in becomes the exception's Message exactly, in both the bool and
            // the function forms.
            Assert.Equal("bool form", Assert.Throws<ArgumentException>(() => Require.That(false, "bool form")).Message);
            Assert.Throws<ArgumentException>(() => Require.That(() => false));
            Assert.Equal("func form", Assert.Throws<ArgumentException>(() => Require.That(() => false, "func form")).Message);
        }
    }
}
