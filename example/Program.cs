// 示例宿主: does the host program's part and no more. It loads D1TestFormat,
// hands it a view area, and asks it about each file named on the command line.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace renvofen.micaps3
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Form mainForm = new Form();
            mainForm.Text = "示例宿主";
            mainForm.ClientSize = new Size(800, 560);
            Panel viewArea = new Panel();
            viewArea.Dock = DockStyle.Fill;
            mainForm.Controls.Add(viewArea);

            C_Map map = new C_Map();
            ArrayList userAddedTool = new ArrayList();
            // The plug-in is driven through IUserMessageHandler, and InitializedUI runs before any
            // event is wired, so the plug-in has its view area before the first mouse, resize or
            // message call.
            D1TestFormat plugin = new D1TestFormat();
            IUserMessageHandler handler = plugin;
            handler.InitializedUI(map, viewArea, new MenuStrip(), new ToolStrip(), ref userAddedTool);
            viewArea.MouseDown += handler.OnMouseDown;
            // Both mouse-down handlers run, in the order they were added. MapMessageHandler gets
            // zero for mouse, action and key state, an empty object list, and the panel pixel
            // position again as the lonlat point.
            viewArea.MouseDown += (sender, e) => handler.MapMessageHandler(map, 0, 0, 0, e.Location, new PointF(e.X, e.Y), new ArrayList());
            viewArea.Resize += (sender, e) => handler.Resize(viewArea.Width, viewArea.Height);
            // Messages are subscribed to and fired only when the plug-in says it creates them, and
            // each one is printed as its type and parameter.
            if (handler.CreateUIMessage)
            {
                handler.createdMessages += (type, param) => Console.WriteLine(type + " " + param);
                handler.FireUIMessage(null, null);
            }

            foreach (string file in args)
            {
                string answer = plugin.TestFormatByFileName(file);
                Console.WriteLine(file + " TestFormatByFileName: " + answer);
                // The header test runs only when the name test answers no. The first line is read
                // in the system default encoding, and an empty file gives an empty header.
                if (answer == "no")
                {
                    string header;
                    using (StreamReader reader = new StreamReader(file, System.Text.Encoding.Default))
                    {
                        header = reader.ReadLine() ?? "";
                    }
                    answer = plugin.TestFormatByHeader(header);
                    Console.WriteLine(file + " TestFormatByHeader: " + answer);
                }
            }
            Application.Run(mainForm);
        }
    }
}
