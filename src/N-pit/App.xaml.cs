using System.Windows;

namespace StorageToolBox {
    /// <summary>
    /// App.xaml への相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
    }

}
