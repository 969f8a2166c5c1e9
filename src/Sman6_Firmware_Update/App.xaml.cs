using System.Windows;

namespace Sman6_Firmware_Update
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : Application
    {
    }
}
