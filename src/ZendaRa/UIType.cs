/*
 * Holds a resource path and its last segment as the name: "UI/Shop" gives "Shop", and a path
 * without '/' gives itself.
 */
namespace ZendaRa
{
    // 界面类型：预设路径及界面名
    public class UIType
    {
        public string Path { get; private set; }

        public string Name { get; private set; }

        public UIType(string path)
        {
            Path = path;
            Name = path.Substring(path.LastIndexOf('/') + 1);
        }
    }
}
