// Stand-in for CDM20814_Setup.exe, the serial adapter's driver installer that Help > Install FTDI
// Driver starts. The real installer is not part of this source: this one says what it stands for
// and installs nothing.
using System;
using System.Windows.Forms;

static class CDM20814_Setup
{
    [STAThread]
    static void Main()
    {
        const string text = "Stand-in for CDM20814_Setup, the serial adapter's driver installer: nothing is installed.";
        Console.WriteLine(text);
        Application.Run(new Form { Text = "CDM20814_Setup (stand-in)", Controls = { new Label { Text = text, Dock = DockStyle.Fill } } });
    }
}
