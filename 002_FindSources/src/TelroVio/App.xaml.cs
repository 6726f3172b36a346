using System.Collections.Concurrent;
using System.Windows.Controls;
using FindSources;
using System.Windows.Threading;
using System.Net.Sockets;
using NewTek;
using NewTek.NDI.WPF;
using System.Windows;
using System.Windows.Forms;
using TelroVio.Models;

namespace TelroVio
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
    }
}
