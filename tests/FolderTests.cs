/*
 * Clicks the source and destination folder buttons of a shown MainForm, answering each folder
 * dialog with OK. It checks that every choice checks and analyses the databases again, and that
 * Start stays off until both folders pass.
 */
using System.Windows.Forms;
using Xunit;

namespace ImportAccess.Tests
{
    public class FolderTests
    {
        [Fact]
        public void ChoosingEitherFolderChecksAndAnalysesAgain()
        {
            using (var folders = new Folders())
            using (var form = new MainForm())
            {
                folders.Insert("PROFILES", "Id, LoginName", 1, "a", 2, "b");
                // Unlike Drive.Form, nothing is checked or analysed here beforehand, so the labels
                // read below are set only by the button handlers.
                form.Show();
                var source = Drive.Field<TextBox>(form, "Ed_SourcePath");
                var destination = Drive.Field<TextBox>(form, "Ed_DestinationPath");

                // The dialog opens on the folder in the box; OK keeps the folder it shows.
                source.Text = folders.Source;
                // Assert.Single confirms that exactly one modal dialog, the folder dialog, was
                // answered.
                Assert.Single(Drive.Answering(() => Drive.Click(form, "Btn_SourcePath_Click", "Btn_SourcePath"), DialogResult.OK));
                Assert.Equal(folders.Source, source.Text);
                Assert.StartsWith("Base de données vérifiée", Drive.Field<Label>(form, "Lab_SourceCheck").Text);
                Assert.Equal("2", Drive.Field<Label>(form, "Lab_Count_UserFile").Text);
                // With only the source chosen, Start stays disabled even though the source passed.
                Assert.False(Drive.Field<Button>(form, "Btn_Start").Enabled);

                destination.Text = folders.Destination;
                Assert.Single(Drive.Answering(() => Drive.Click(form, "Btn_DestinationPath_Click", "Btn_DestinationPath"), DialogResult.OK));
                Assert.Equal(folders.Destination, destination.Text);
                // Once the destination is chosen as well, both sides pass and Start becomes
                // enabled.
                Assert.True(Drive.Field<Button>(form, "Btn_Start").Enabled);
            }
        }
    }
}
