using System;
using System.Windows.Forms;
using EnableElvera;

namespace EnableElvera.FormDriver
{
    /// <summary>
    /// Test helper: shows FormEnableElvera, clicks the buttons named in the arguments in turn, prints
    /// the form's message text after each click, then closes the form.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            var form = new FormEnableElvera();
            form.Shown += (sender, e) =>
            {
                foreach (var name in args)
                {
                    ((Button)form.Controls.Find(name, true)[0]).PerformClick();
                    Console.WriteLine(form.Controls.Find("textBoxMessage", true)[0].Text);
                }
                form.Close();
            };
            Application.Run(form);
        }
    }
}
