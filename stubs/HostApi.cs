// 宿主程序插件接口的替身: a plain stand-in for the plug-in API of the host program
// that loads D1TestFormat. The host itself is not rebuilt; only the members that
// the plug-in and the example call are here.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace renvofen.micaps3
{
    public delegate void UIMessage(string type, object param);

    public class C_Map
    {
    }

    public interface IUserMessageHandler
    {
        string RegisteredName { get; }
        bool CreateUIMessage { get; }
        event UIMessage createdMessages;
        void FireUIMessage(string type, object param);
        void InitializedUI(C_Map map0, Panel viewArea, MenuStrip ms, ToolStrip ts, ref ArrayList userAddedTool);
        void Resize(int width, int height);
        void OnMouseDown(object sender, MouseEventArgs e);
        void MapMessageHandler(C_Map map0, int mouseId, int actionId, int KEYStatus, Point scrPos, PointF lonlat, ArrayList objectsOnGraphic);
    }

    public abstract class TestFormatClass
    {
        protected string deployPath;
        protected string registeredName;

        public string DeployPath
        {
            get { return deployPath; }
        }

        public string RegisteredName
        {
            get { return registeredName; }
        }

        public abstract string TestFormatByFileName(string filename);
        public abstract string TestFormatByXmlFlag(string xmlFlag);
        public abstract string TestFormatByHeader(string header);

        /// <summary>
        /// 按空白分割一行: 第0项为项数, 其后为各项
        /// </summary>
        public static string[] ToStringArray(string line)
        {
            return GlobalRes.Split(line, " ", "\t");
        }
    }

    public static class GlobalRes
    {
        public static bool popFormDisplayAlone = false;
        public static bool popFormDisplayScn2 = false;
        public static Screen[] screens = Screen.AllScreens;
        public static int screenNum = screens.Length;

        /// <summary>
        /// 按空白和 "::" 分割一行: 第0项为项数, 其后为各项
        /// </summary>
        public static string[] ToStringArrayLYA(string line)
        {
            return Split(line, " ", "\t", "::");
        }

        internal static string[] Split(string line, params string[] separators)
        {
            string[] items = line.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            string[] result = new string[items.Length + 1];
            result[0] = items.Length.ToString();
            items.CopyTo(result, 1);
            return result;
        }
    }
}
