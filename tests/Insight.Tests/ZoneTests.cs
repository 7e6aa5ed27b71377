/*
 * Tests a Zone tab hosted in a plain window of its own, talking over COM5 to the device each Bench
 * is set up with. StartZone builds and starts the zone, and the tests wait with Pump until
 * readings appear. They then act through a controller's program tab, an override panel or the
 * K-factor calculator. Each test that checks a result closes the zone through its menu before
 * querying the device's registers directly with Bench.Ask.
 */
using System.Collections;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using Insight.Tests;
using Xunit;

namespace LoadAndBalanceII.Tests
{
    /// <summary>
    /// A zone over the serial line to the device stand-in, in a window of its own.
    /// </summary>
    public class ZoneTests
    {
        /// <summary>
        /// Builds a zone on one unopened COM5 port, adds the controller that the given string
        /// describes, and hosts the zone page in a TabControl that fills the window. Start is
        /// called only after the window is shown.
        /// </summary>
        private static Zone StartZone(Bench bench, Form window, string controller)
        {
            var zone = new Zone(new ArrayList { new SerialPort("COM5") });
            zone.addController(ControllerFactory.Instance.getController(controller));
            // As large as the Test And Balance window, which holds a zone's two override panels.
            window.Size = new System.Drawing.Size(1214, 700);
            var tabs = new TabControl { Dock = DockStyle.Fill };
            tabs.TabPages.Add(zone);
            zone.CloseClick += (sender, e) =>
            {
                // Focus moves to the tab control before the page is removed, so it is not left on
                // a control that is leaving the window.
                window.ActiveControl = tabs;
                tabs.TabPages.Remove(zone);
            };
            window.Controls.Add(tabs);
            window.Show();
            zone.Start();
            return zone;
        }

        /// <summary>
        /// Close Zone, from the zone's menu: it stops its timers and lets its port go.
        /// </summary>
        private static void Close(Zone zone)
        {
            // Close Zone is reached through the context menu of the first SplitContainer found
            // under the zone.
            Bench.All(zone).OfType<SplitContainer>().First().ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Close Zone").PerformClick();
        }

        [Fact]
        public void StartedZoneShowsTheControllersValuesAndWritesItsProgram()
        {
            using (var bench = new Bench(false, "F3:SZ1018:0310", "F3:L:0=80FF"))
            using (var window = new Form())
            {
                var zone = StartZone(bench, window, "COM5:243:SZ1018:310");
                var controller = zone.getControllerList().Single();
                // Polling has reached the controller once its display shows 90 °F, a reading that
                // comes from the values the Bench sets on the device.
                bench.Pump(() => Bench.All(controller).Any(c => c.Text == "90 °F"));

                var tab = controller.getProgramTabs()[0];
                var check = Bench.All(tab).OfType<CheckPDC>().First();
                // The checkbox is ticked only after the tab no longer needs a read, so the edit is
                // made on values already read from the device.
                bench.Pump(() => !tab.ReadRequired);
                ((CheckBox)check.Controls[0]).Checked = true;
                Bench.All(tab).OfType<Button>().Single(b => b.Text == "Write").PerformClick();
                // Gives the write time to go out before the zone is closed and the register is
                // queried.
                bench.Wait(2);
                Close(zone);
                Assert.Equal("A8001", Bench.Ask(">F3o0004"));
            }
        }

        [Fact]
        public void OverrideSendsItsCommand()
        {
            using (var bench = new Bench(false, "F3:SZ1018:0310"))
            using (var window = new Form())
            {
                var zone = StartZone(bench, window, "COM5:243:SZ1018:310");
                Override(bench, zone, ControllerType.SZ1018, ovrd =>
                {
                    Field<ComboBox>(ovrd, "overrideTypeBox").SelectedItem = Override1018Type.Percent;
                    Field<NumericUpDown>(ovrd, "percentBox").Value = 50;
                });
                Assert.Equal("A8080", Bench.Ask(">F3g0100"));
            }
        }
    
        [Fact]
        public void AutoAdjustKFactorWritesTheNewKFactor()
        {
            using (var bench = new Bench(false, "F3:SZ1025B:0310", "F3:U:1=8008", "F3:K:9=8200"))
            using (var window = new Form())
            {
                var zone = StartZone(bench, window, "COM5:243:SZ1025B:310");
                var controller = (SZ1025B)zone.getControllerList().Single();
                var tab = controller.getProgramTabs()[0];
                // Waits until the program tab is read and the controller reports a nonzero CFM,
                // because the calculator's result is based on that airflow.
                bench.Pump(() => !tab.ReadRequired && controller.CFM > 0);
                controller.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Auto Adjust K-Factor").PerformClick();
                // The calculator opens as a form of its own, so it is found by searching every
                // open form.
                var calc = Application.OpenForms.Cast<Form>().SelectMany(Bench.All).OfType<KFactorCalc>().Single();
                var measured = Bench.All(calc).Single(c => c.Name == "measuredCfmBox");
                var calculate = (Button)Bench.All(calc).Single(c => c.Name == "calculateBtn");
                var kfactor = Bench.All(tab).OfType<EditPDC>().Single(p => p.ToString().StartsWith("K Factor "));
                // A measured airflow of 0 gives no K factor, and nothing is written.
                string before = kfactor.Text;
                measured.Text = "0";
                calculate.PerformClick();
                Assert.Equal(before, kfactor.Text);

                // A measured airflow of 80 % of the reported CFM moves the shown K factor to 1.56.
                measured.Text = (controller.CFM * 0.8).ToString();
                calculate.PerformClick();
                Assert.Equal("1.56", kfactor.Text);
                // The write message is captured before the zone closes. Substring(5) drops its
                // first five characters, and the rest is compared with the device's reply after
                // its leading A.
                string written = kfactor.getOBDAVIOWriteMsg().Substring(5);
                bench.Wait(2);
                Close(zone);
                Assert.NotEqual("8000", written);
                Assert.Equal("A" + written, Bench.Ask(">F3u0010"));
            }
        }
    
        [Fact]
        public void FanOverrideTurnsTheSZ2182FanOn()
        {
            using (var bench = new Bench(false, "F3:SZ2182:0310", "F3:{L:6=8064", "F3:S:10=8001"))
            using (var window = new Form())
            {
                var zone = StartZone(bench, window, "COM5:243:SZ2182:310");
                // With the remote setpoint on (S 10), AI4 shows its own input in °F.
                bench.Pump(() => Bench.All(zone.getControllerList().Single()).Any(c => c.Text == "59.2 °F"));
                // The controller's AI4Value must agree with the 59.2 shown on screen.
                Assert.Equal(59.2, ((SZ2182)zone.getControllerList().Single()).AI4Value);
                Override(bench, zone, ControllerType.SZ2182, ovrd =>
                {
                    Field<CheckBox>(ovrd, "fanCheck").Checked = true;
                    Field<CheckBox>(ovrd, "fanOnCheck").Checked = true;
                });
                Assert.Equal("A8040", Bench.Ask(">F3g0008"));
            }
        }
    
        [Fact]
        public void APortErrorReachesTheCommunicationMessageWindow()
        {
            using (var bench = new Bench(false, "F3:SZ1018:0310", "F3:L:0=80FF"))
            using (var window = new Form())
            {
                var zone = StartZone(bench, window, "COM5:243:SZ1018:310");
                var controller = zone.getControllerList().Single();
                bench.Pump(() => Bench.All(controller).Any(c => c.Text == "90 °F"));
                // Stopping the device makes traffic on COM5 fail, and the test then waits for a
                // ComMsg window whose text names that port.
                bench.StopDevice();
                bench.Pump(() => Application.OpenForms.OfType<ComMsg>().Any(), 30);
                Assert.Contains("COM5", Bench.All(Application.OpenForms.OfType<ComMsg>().Single()).OfType<TextBoxBase>().Single().Text);
                // The error window is closed before the zone, so no extra form stays open after
                // the test.
                Application.OpenForms.OfType<ComMsg>().Single().Close();
                Close(zone);
            }
        }
    
        /// <summary>
        /// Starts the first override panel on the zone's only controller, set up by choose.
        /// </summary>
        private static void Override(Bench bench, Zone zone, ControllerType type, System.Action<OverrideFunctions> choose)
        {
            // Checking the controller selects it, and the override panel then acts on it.
            zone.getControllerList().Single().Checked = true;
            var ovrd = Bench.All(zone).OfType<OverrideFunctions>().First(o => o.Index == 0);
            ((TabControl)ovrd.Parent.Parent).SelectedTab = (TabPage)ovrd.Parent;
            Field<ComboBox>(ovrd, "controllerTypeBox").SelectedItem = type;
            choose(ovrd);
            Field<Button>(ovrd, "startStopButton").PerformClick();
            // The override is given time to run and send its command before the zone is closed and
            // the device is queried.
            bench.Wait(8);
            Close(zone);
        }

        /// <summary>
        /// An override panel's control, as a user sees it on the Override tab.
        /// </summary>
        private static T Field<T>(OverrideFunctions ovrd, string name) where T : Control
        {
            // Each name must match exactly one control in the panel, or Single throws.
            return Bench.Shown((T)Bench.All(ovrd).Single(c => c.Name == name));
        }

        [Fact]
        public void MaxCoolAirflowWithTheControllersPidSendsCommandJ()
        {
            using (var bench = new Bench(false, "F3:SZ1025B:0310"))
            using (var window = new Form())
            {
                var zone = StartZone(bench, window, "COM5:243:SZ1025B:310");
                Override(bench, zone, ControllerType.SZ1025B, ovrd =>
                {
                    Field<ComboBox>(ovrd, "overrideTypeBox").SelectedItem = Override1025Type.MaxCoolCFM;
                    Field<CheckBox>(ovrd, "internalPidCheck").Checked = true;
                });
                // Two J registers are checked, so this override mode must set both of them on the
                // device.
                Assert.Equal("A8001", Bench.Ask(">F3j0002"));
                Assert.Equal("A8000", Bench.Ask(">F3j0001"));
            }
        }

        [Fact]
        public void SZ1143BPercentOverrideDrivesAO1()
        {
            using (var bench = new Bench(false, "F3:SZ1143B:0310"))
            using (var window = new Form())
            {
                var zone = StartZone(bench, window, "COM5:243:SZ1143B:310");
                Override(bench, zone, ControllerType.SZ1143B, ovrd =>
                {
                    Field<ComboBox>(ovrd, "overrideTypeBox").SelectedItem = Override1143Type.Percent;
                    Field<NumericUpDown>(ovrd, "percentBox").Value = 50;
                });
                // The SZ1143B percent override must send the same register and value as the SZ1018
                // one in OverrideSendsItsCommand.
                Assert.Equal("A8080", Bench.Ask(">F3g0100"));
            }
        }
    }
}
