/*
 * Checks that the main window, forms created later and the language label agree. The test starts
 * in English; one click on ChangeLanguage switches the menu and the add label to Chinese and makes
 * newly built forms open in Chinese, and a second click switches back. A key with no text comes
 * back as the key in brackets.
 */
using System.Windows.Forms;
using Xunit;

namespace FENDARIA.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void Windows_OpenInTheLanguageInForce_AndTheLabelSwitchesIt()
        {
            Sites.Fresh();
            using (new Line())
            {
                Form1 main = Ui.StartMain(Line.Port);
                var baseSettings = Ui.Find<MenuStrip>(main, "Form1MenuStrip").Items["MenuItemBaseSetting"];
                Assert.Equal("Base settings", baseSettings.Text);
                using (var help = new FormHelp()) Assert.Equal("Help", help.Text);

                Ui.Click(Ui.Find<Label>(main, "ChangeLanguage"));
                Assert.Equal("基本设置", baseSettings.Text);
                Assert.Equal("＋添加站点", Ui.Find<Label>(main, "AddLabel").Text);
                using (var serialSettings = new Form3(new SerialManager(), false))
                    Assert.Equal("打开串口", Ui.Find<Button>(serialSettings, "OpenPortButton").Text);

                Ui.Click(Ui.Find<Label>(main, "ChangeLanguage"));
                Assert.Equal("Base settings", baseSettings.Text);
                Assert.Equal("[No_Such_Key]", LanguageManager.GetString("No_Such_Key"));
                Ui.CloseMain(main);
            }
        }
    }
}
