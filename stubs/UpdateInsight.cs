// Stand-in for UpdateInsight.exe, the data-sheet updater that Help > Update Data Sheets starts.
// The real updater is not part of this source: this one says what it stands for and updates
// nothing.
using System;
using System.Windows.Forms;

static class UpdateInsight
{
    [STAThread]
    static void Main()
    {
        const string text = "Stand-in for UpdateInsight, the data-sheet updater: nothing is updated.";
        Console.WriteLine(text);
        Application.Run(new Form { Text = "UpdateInsight (stand-in)", Controls = { new Label { Text = text, Dock = DockStyle.Fill } } });
    }
}
