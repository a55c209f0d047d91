using System.Windows.Forms;
using Xunit;

namespace ImportAccess.Tests
{
    public class StartTests
    {
        [Fact]
        public void ShowingTheFormChecksTheDefaultFoldersAndFindsNoDatabase()
        {
            using (var form = new MainForm())
            {
                form.Show();
                Application.DoEvents();

                Assert.StartsWith("Le fichier de base de données est introuvable", Drive.Field<Label>(form, "Lab_SourceCheck").Text);
                Assert.StartsWith("Le fichier de base de données est introuvable", Drive.Field<Label>(form, "Lab_DestinationCheck").Text);
                Assert.False(Drive.Field<Button>(form, "Btn_Start").Enabled);
                Assert.Equal("-", Drive.Field<Label>(form, "Lab_Count_UserFile").Text);
            }
        }
    }
}
