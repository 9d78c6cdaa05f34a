/*
 * Starts Form1 the way the program does, through the port dialog that Ui.StartMain answers, and
 * tests adding and deleting sites. It also checks that sites and settings survive a restart and
 * that a damaged sites.dat is recovered from. Each test first calls Sites.Fresh to delete
 * sites.dat and reset the settings, then runs inside a Line so the port exists. Sites are added by
 * clicking AddLabel and answering the selection dialog, and CloseMain answers the close
 * confirmation with Yes before disposing the form. A final test checks that the sites file binder
 * refuses other types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using FENDARIA.Properties;
using Xunit;

namespace FENDARIA.Tests
{
    public class StartAndSitesTests
    {
        /// <summary>
        /// Reads Form1's private siteList by reflection; it is the live list, so edits to its items
        /// are seen by the form.
        /// </summary>
        static List<SiteData> SiteList(Form1 main) => Ui.Get<List<SiteData>>(main, "siteList");

        static void AddSite(Form1 main, DialogResult kind)
        {
            // The answer is registered before the click, because the selection dialog is modal and
            // the click returns only after it closes; in these tests Yes yields VersionCode 0 and
            // No yields 1.
            Ui.When(f => f.Text == LanguageManager.GetString("Message_Select"),
                f => f.Controls.OfType<Button>().First(b => b.DialogResult == kind).PerformClick());
            Ui.Click(Ui.Find<Label>(main, "AddLabel"));
        }

        [Fact]
        public void Start_PortDialogComesFirst_ThenMainWindowOnTheOpenPort()
        {
            Sites.Fresh();
            using (new Line())
            {
                // Starts as true, so the assert fails if the dialog callback never runs.
                bool mainShownDuringDialog = true;
                string[] listed = null;
                // Forms already open are set aside, so only a Form1 created by this start is
                // judged.
                var before = Application.OpenForms.OfType<Form1>().ToList();
                Form1 main = Ui.StartMain(Line.Port, f =>
                {
                    // No new visible Form1 while the port dialog is up shows that the dialog comes
                    // before the main window.
                    mainShownDuringDialog = Application.OpenForms.OfType<Form1>().Except(before).Any(m => m.Visible);
                    listed = Ui.Find<ComboBox>(f, "comports").Items.Cast<string>().ToArray();
                });

                Assert.False(mainShownDuringDialog);
                Assert.Contains(Line.Port, listed);
                Assert.True(main.Visible);
                // The port picked in the dialog is the one the main window's serial manager has
                // open.
                Assert.True(Ui.Get<SerialManager>(main, "serial").IsOpen);
                Ui.CloseMain(main);
            }
        }

        [Fact]
        public void AddSite_WithAndWithoutCurrent_ThenDeleteOne()
        {
            Sites.Fresh();
            using (new Line())
            {
                Form1 main = Ui.StartMain(Line.Port);
                AddSite(main, DialogResult.Yes);
                AddSite(main, DialogResult.No);

                // Only the VersionCode 0 site gets value labels such as DItemAValue1; the
                // VersionCode 1 site has a panel without them.
                Assert.Equal(new[] { 0, 1 }, SiteList(main).Select(s => s.VersionCode));
                Assert.NotNull(Ui.Find<Label>(main, "DItemAValue1"));
                Assert.NotNull(Ui.Find<Control>(main, "PanelDItem2"));
                Assert.Null(Ui.Find<Label>(main, "DItemAValue2"));

                Control removed = Ui.Find<Control>(main, "PanelDItem1");
                // Registered before the delete click, because the confirmation is modal.
                List<string> asked = Ui.AnswerMessage(DialogResult.Yes);
                Ui.Click(Ui.Find<Label>(main, "LabelDItemDel1"));
                // Deleting the first site disposes its panel, and afterwards only VersionCode 1
                // remains in the list.
                Assert.True(removed.IsDisposed);

                Assert.Equal(new[] { LanguageManager.GetString("Message_DelSite") }, asked);
                Assert.Equal(new[] { 1 }, SiteList(main).Select(s => s.VersionCode));
                Assert.Null(Ui.Find<Control>(main, "PanelDItem2"));
                Assert.Null(Ui.Find<Label>(main, "DItemAValue1"));
                Ui.CloseMain(main);
            }
        }

        [Fact]
        public void SitesAndSettings_AreKeptAcrossARestart()
        {
            Sites.Fresh();
            using (new Line())
            {
                Form1 main = Ui.StartMain(Line.Port);
                AddSite(main, DialogResult.Yes);
                AddSite(main, DialogResult.No);
                // Form2 opens modally from the menu handler, so the timer callback fills and saves
                // its fields while Call is blocked.
                Ui.When(f => f is Form2, f =>
                {
                    Ui.Find<NumericUpDown>(f, "ViewCol").Value = 3;
                    Ui.Find<TextBox>(f, "OfficeText").Text = "Substation East";
                    Ui.Find<TextBox>(f, "TelephoneNum").Text = "010-5551234";
                    Ui.Find<Button>(f, "SaveBaseSetButton").PerformClick();
                });
                Ui.Call(main, "MenuItemBaseSetting_Click", main, EventArgs.Empty);
                // Renames the second site directly in the live list; only the save at exit can
                // carry the new name to disk.
                SiteList(main)[1].SiteName = "North";
                Ui.CloseMain(main);
                // The program saves on Application.ApplicationExit.
                Ui.Call(main, "OnApplicationExit", null, EventArgs.Empty);
                // Reload discards in-memory settings and reads the stored ones, so the second
                // start sees only what was saved.
                Settings.Default.Reload();

                Form1 again = Ui.StartMain(Line.Port);
                Assert.Equal(new[] { 0, 1 }, SiteList(again).Select(s => s.VersionCode));
                Assert.Equal("North", SiteList(again)[1].SiteName);
                Assert.Equal(3, Ui.Find<TableLayoutPanel>(again, "ParentPanel").ColumnCount);
                Assert.Equal("Substation East", Ui.Find<Label>(again, "OfficeText").Text);
                Assert.Equal("010-5551234", Ui.Find<Label>(again, "TelephoneNum").Text);
                Ui.CloseMain(again);
            }
        }

        [Fact]
        public void Start_WithADamagedSitesFile_ShowsTheSitesOfTheSettings()
        {
            // The settings say one site while sites.dat holds a site of VersionCode 1; the next
            // line then empties the file so it cannot be deserialized.
            Sites.Fresh(Sites.Site(1));
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sites.dat"), ""); // a save that failed
            using (new Line())
            {
                // Any message box raised by the broken file is answered OK; disposing the timer
                // afterwards stops the watch if no box appeared.
                var refusal = Ui.When(Ui.IsMessageBox, f => f.DialogResult = DialogResult.OK);
                Form1 main = Ui.StartMain(Line.Port);
                refusal.Dispose();
                Assert.True(main.Visible);
                // The single site has VersionCode 0, not the file's 1, so it was built from
                // SiteNum in the settings.
                Assert.Equal(new[] { 0 }, SiteList(main).Select(s => s.VersionCode));
                Ui.CloseMain(main);
            }
            using (var dialog = new Form3(null, false)) { dialog.Show(); dialog.Close(); } // no serial manager: closed
        }

        [Fact]
        public void SitesFile_Binder_RefusesOtherTypes()
        {
            // Builds a formatter with Form1's private nested SiteListBinder, created through its
            // non-public constructor because of the true argument.
            var formatter = new BinaryFormatter
            {
                Binder = (System.Runtime.Serialization.SerializationBinder)Activator.CreateInstance(
                    typeof(Form1).GetNestedType("SiteListBinder", System.Reflection.BindingFlags.NonPublic), true)
            };
            // A plain formatter with no binder writes whatever type it is given, so the bytes can
            // carry a type the binder must refuse.
            byte[] Serialized(object o)
            {
                var stream = new MemoryStream();
                new BinaryFormatter().Serialize(stream, o);
                return stream.ToArray();
            }

            var sites = (List<SiteData>)formatter.Deserialize(new MemoryStream(Serialized(new List<SiteData> { Sites.Site(1) })));
            Assert.Equal(1, sites[0].VersionCode);
            var refused = Assert.Throws<System.Runtime.Serialization.SerializationException>(
                () => formatter.Deserialize(new MemoryStream(Serialized(new System.Collections.Hashtable()))));
            // The refusal message names the type that was met.
            Assert.Contains("System.Collections.Hashtable", refused.Message);
        }
    }
}
