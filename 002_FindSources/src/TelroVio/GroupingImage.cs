/*
 * Image that carries a host name and a group label alongside its picture, with no behaviour of its
 * own.
 */
using System;

namespace TelroVio
{
    using System;
    using System.Windows.Controls;

    using NewTek;
    using NewTek.NDI.WPF;
    using System.Windows;

    class GroupingImage: Image
    {
        public String HostName { get; set; }

        public String Grp { get; set; }


    }
}
