/*
 * Imports small source databases through the Start button and checks how passwords, attached
 * documents and scanned images reach the destination. It also checks that a broken document ends
 * the import with the data layer's connection closed. Rows are read back from the destination
 * SQLite file with Folders.Rows, and file contents from its Files and Images folders.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ImportAccess.Tests
{
    public class DocumentTests
    {
        [Fact]
        public void PasswordsAreStoredEncryptedAndEmptyOnesStayEmpty()
        {
            using (var folders = new Folders())
            {
                // Alice has a password and Bob an empty one, so both cases pass through the
                // import.
                folders.Insert("PROFILES", "Id, LoginName, LoginPassword", 1, "Alice", "secret", 2, "Bob", "");
                using (var form = Drive.Form(folders))
                    Drive.Import(form);

                // Ordering by Id relies on Alice, inserted first, being at index 0.
                var passwords = folders.Rows("SELECT Password FROM USERFILE ORDER BY Id").Select(r => (string)r["Password"]).ToList();
                Assert.NotEqual("secret", passwords[0]);
                // The stored value differs from the plain text and decodes as non-empty Base64;
                // the test checks the encryption no further than that.
                Assert.NotEmpty(System.Convert.FromBase64String(passwords[0]));
                Assert.Equal("", passwords[1]);
            }
        }

        [Fact]
        public void DocumentsAreCopiedUnderTheirNewIds()
        {
            using (var folders = new Folders())
            {
                folders.Insert("PROFILES", "Id, LoginName, LoginPassword", 1, "Alice", "");
                // The destination Id of document 5 is not known in advance, so the paths below are
                // built from the Id read back after the import.
                folders.Insert("DOCUMENTFILE", "Id, Id_File, Title, FileName, FileType, FileSize, Remark", 5, 1, "Notes", "notes.txt", "txt", 5, "kept");
                // The source holds a cabinet with one File.Tmp entry; in the destination it must
                // become a zip at Files/file{newId}.f whose single entry is named after FileName.
                folders.SourceDocument(5, "hello");
                folders.Insert("DOCUMENTIMG", "Id, Id_File, Title, ImgMini", 6, 1, "Receipt", new byte[] { 9 });
                // The scan is named after the source Id 6; it must reappear as Doc{newId}.jpg in
                // the destination Images folder.
                File.WriteAllText(Path.Combine(folders.Source, "Images", "Doc6.jpg"), "scan");
                using (var form = Drive.Form(folders))
                    Drive.Import(form);

                var document = folders.Rows("SELECT * FROM DOCUMENTFILE").Single();
                Assert.Equal("notes.txt", document["FileName"]);
                // The source column Remark lands in the destination column Comment.
                Assert.Equal("kept", document["Comment"]);
                using (var zip = ZipFile.OpenRead(Path.Combine(folders.Destination, "Files", "file" + document["Id"] + ".f")))
                using (var reader = new StreamReader(zip.Entries.Single(e => e.FullName == "notes.txt").Open()))
                    Assert.Equal("hello", reader.ReadToEnd());

                var image = folders.Rows("SELECT * FROM DOCUMENTIMG").Single();
                Assert.Equal(new byte[] { 9 }, image["ImgMini"]);
                Assert.Equal("scan", File.ReadAllText(Path.Combine(folders.Destination, "Images", "Doc" + image["Id"] + ".jpg")));
            }
        }

        [Fact]
        public void ADamagedDocumentStopsTheImportAndClosesTheConnections()
        {
            using (var folders = new Folders())
            {
                folders.Insert("PROFILES", "Id, LoginName, LoginPassword", 1, "Alice", "");
                folders.Insert("DOCUMENTFILE", "Id, Id_File, Title, FileName", 5, 1, "Notes", "notes.txt");
                // File5.f holds plain text rather than a cabinet, so reading this document fails
                // partway through the import.
                File.WriteAllText(Path.Combine(folders.Source, "Files", "File5.f"), "not a cabinet");
                using (var form = Drive.Form(folders))
                {
                    // The empty caption between the first question and the closing Information box
                    // comes from the failure. Drive.Import would reject this sequence, which is
                    // why Answering is called directly.
                    var captions = Drive.Answering(() => Drive.Click(form, "Btn_Start_Click", "Btn_Start"), DialogResult.No);
                    Assert.Equal(new[] { "IMPORTANT !!", "", "Information" }, captions);
                }
                // The static connection of the data layer must be null once the failed import
                // returns.
                Assert.Null(DataBaseLib.OLEDB.Connection.DBConnection);
            }
        }
    }
}
