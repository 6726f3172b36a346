/*
 * Shared icon images and the volume-slider handlers for the two group panels of the main window.
 * Each handler starts from the slider that raised the event and searches the panel's child
 * elements for the Grid that holds that slider. It then finds the AudioChannel inside a nested
 * Grid of that same Grid and asks it for its selected ReceiveView. If one is selected, the handler
 * passes the slider value to setNdiReceiveViewerVolume, which writes it to the stream volume. The
 * two handlers differ only in which panel they search: GroupOneStackPanel or GroupTwoStackPanel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NewTek;
using NewTek.NDI;
using static System.Windows.Media.Brush;
using System.Windows.Markup;
using NewTek.NDI.WPF;
using NAudio.Wave;
using NAudio.Utils;
using TelroVio;
using static FindSources.MainWindow;
using TelroVio.Models;
using System.Security.Cryptography;
using System.Windows.Interop;
using System.ComponentModel.Design;
using static System.Net.Mime.MediaTypeNames;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Controls.Primitives;

namespace FindSources
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Static initializers run once per type, so the machine name and every image below are
        /// created once and shared by all MainWindow instances.
        /// </summary>
        private static string _thisPcName = System.Environment.MachineName;
        /// <summary>
        /// Pack URIs point into the TelroVio assembly's Resources folder, so that assembly must be
        /// available at run time, with the images built in as resources.
        /// </summary>
        private static BitmapImage Resource_Icon_SDI_White = new BitmapImage(new Uri("pack://application:,,,/TelroVio;component/Resources/Icon_SDI_White.png"));
        private static BitmapImage Resource_Icon_Group_White = new BitmapImage(new Uri("pack://application:,,,/TelroVio;component/Resources/Icon_Group_White.png"));
        private static BitmapImage Resource_Icon_Group_Green = new BitmapImage(new Uri("pack://application:,,,/TelroVio;component/Resources/Icon_Group_Green.png"));
        private static BitmapImage Resource_Icon_Headset_White = new BitmapImage(new Uri("pack://application:,,,/TelroVio;component/Resources/Icon_Headset_White.png"));
        private static BitmapImage Resource_Icon_Headset_Green = new BitmapImage(new Uri("pack://application:,,,/TelroVio;component/Resources/Icon_Headset_Green.png"));
        private static BitmapImage Resource_Icon_Volume_White = new BitmapImage(new Uri("pack://application:,,,/TelroVio;component/Resources/Icon_Speaker_White.png"));
        private static BitmapImage Resource_Icon_Volume_Green = new BitmapImage(new Uri("pack://application:,,,/TelroVio;component/Resources/Icon_Speaker_Green.png"));
        private static BitmapImage Resource_Icon_Settings_White = new BitmapImage(new Uri("pack://application:,,,/TelroVio;component/Resources/Icon_Settings_White.png"));
        private static BitmapImage Resource_Icon_Talk_Active = new BitmapImage(new Uri("pack://application:,,,/TelroVio;component/Resources/ptt-red.png"));
        private static BitmapImage Resource_Icon_Talk_InActive = new BitmapImage(new Uri("pack://application:,,,/TelroVio;component/Resources/ptt-green.png"));
        private static BitmapImage Resource_Icon_Apply_Active = new BitmapImage(new Uri("pack://application:,,,/TelroVio;component/Resources/apply-green.png"));
        private static BitmapImage Resource_Icon_Apply_InActive = new BitmapImage(new Uri("pack://application:,,,/TelroVio;component/Resources/apply-black.png"));
        private static BitmapImage Resource_Background = new BitmapImage(new Uri("pack://application:,,,/TelroVio;component/Resources/background.png"));
        private static BitmapImage Resource_Icon_Group1_Talk_Active = new BitmapImage(new Uri("pack://application:,,,/TelroVio;component/Resources/group1-red.png"));
        private static BitmapImage Resource_Icon_Group1_Talk_InActive = new BitmapImage(new Uri("pack://application:,,,/TelroVio;component/Resources/group1-green.png"));
        private static BitmapImage Resource_Icon_Group2_Talk_Active = new BitmapImage(new Uri("pack://application:,,,/TelroVio;component/Resources/group2-red.png"));
        private static BitmapImage Resource_Icon_Group2_Talk_InActive = new BitmapImage(new Uri("pack://application:,,,/TelroVio;component/Resources/group2-green.png"));

        /// <summary>
        /// Pairs display text with a value string; the type itself does no conversion between the
        /// two.
        /// </summary>
        public class NDISource
        {
            public string itemText { get; set; }
            public string value { get; set; }
        }

        /// <summary>
        /// Has the same text/value shape as NDISource, with the text property named grpText.
        /// </summary>
        public class GrpList
        {
            public string grpText { get; set; }
            public string value { get; set; }
        }

        /// <summary>
        /// These delegate types take a source name and return nothing; none of the code here
        /// invokes them.
        /// </summary>
        private delegate void SelectMainSourceDelegate(string sourceName);
        private delegate void SourceDelegate(string sourceName);
        private delegate void UpdateMainSourceDelegate(string sourceName);

        /// <summary>
        /// Precondition: the slider must sit directly inside a Grid that is a child of a StackPanel
        /// under GroupOneStackPanel, and that Grid must hold a nested Grid containing an
        /// AudioChannel.
        /// </summary>
        private void panelVolumeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider volSlider = sender as Slider;
            double vol = volSlider.Value;

            // The handler can run before the named panel field has been assigned, for example
            // while the window's XAML is still loading; in that case it does nothing.
            if (GroupOneStackPanel != null)
            {
                // Only direct StackPanel children of the group panel are searched; elements nested
                // at other depths are not reached.
                List<StackPanel> stackPanelParent = GroupOneStackPanel.Children
                        .Cast<UIElement>()
                        .Where(panel => panel is StackPanel)
                        .Select(panel => panel as StackPanel)
                        .ToList();

                // Flattens each StackPanel's children, keeps the Grids, flattens each Grid's
                // children, and keeps the Grid whose child is the very slider that raised the
                // event (a reference comparison). This ties a slider to its own channel row, even
                // when several rows hold identical controls.
                Grid audioChannelGrid = stackPanelParent
                        .SelectMany(panel => panel.Children.Cast<UIElement>(), (panel, panelItem) => new { panel, panelItem })
                        .Where(@if => @if.panelItem is Grid)
                        .SelectMany(x => (x.panelItem as Grid).Children.Cast<UIElement>(), (@if, ue) => new { @if, ue })
                        .Where(@in => @in.ue is Slider && @in.ue == volSlider)
                        .Select(@is => @is.@if.panelItem as Grid)
                        .FirstOrDefault();


                // Looks one level deeper, into child Grids of the matched Grid, and takes the
                // first AudioChannel found. Each row is expected to hold one such control.
                AudioChannel audioChannel = audioChannelGrid.Children
                    .Cast<UIElement>()
                    .Where(subChild => subChild is Grid)
                    .SelectMany(subChild => (subChild as Grid).Children.Cast<UIElement>(), (subChild, ue) => new { subChild, ue })
                    .Where(iw => iw.ue is AudioChannel)
                    .Select(ix => ix.ue as AudioChannel)
                    .FirstOrDefault();

                // A null result leaves every stream volume unchanged. Otherwise the slider value
                // is applied to the returned receiver only.
                ReceiveView currentNdiSender = audioChannel.GetSelectedAudio();

                if (currentNdiSender != null)
                {
                    setNdiReceiveViewerVolume(currentNdiSender, vol);
                }
            }
        }

        /// <summary>
        /// Mirrors panelVolumeSlider_ValueChanged, but searches GroupTwoStackPanel, so sliders in
        /// the second group must be wired to this handler.
        /// </summary>
        private void panelVolumeSlider_ValueChange(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider volSlider = sender as Slider;
            double vol = volSlider.Value;

            // This guard works the same way as in the group-one handler: nothing happens until
            // GroupTwoStackPanel is set.
            if (GroupTwoStackPanel != null)
            {
                List<StackPanel> stackPanelParent = GroupTwoStackPanel.Children
                        .Cast<UIElement>()
                        .Where(panel => panel is StackPanel)
                        .Select(panel => panel as StackPanel)
                        .ToList();

                Grid audioChannelGrid = stackPanelParent
                        .SelectMany(panel => panel.Children.Cast<UIElement>(), (panel, panelItem) => new { panel, panelItem })
                        .Where(@if => @if.panelItem is Grid)
                        .SelectMany(x => (x.panelItem as Grid).Children.Cast<UIElement>(), (@if, ue) => new { @if, ue })
                        .Where(@in => @in.ue is Slider && @in.ue == volSlider)
                        .Select(@is => @is.@if.panelItem as Grid)
                        .FirstOrDefault();


                AudioChannel audioChannel = audioChannelGrid.Children
                    .Cast<UIElement>()
                    .Where(subChild => subChild is Grid)
                    .SelectMany(subChild => (subChild as Grid).Children.Cast<UIElement>(), (subChild, ue) => new { subChild, ue })
                    .Where(iw => iw.ue is AudioChannel)
                    .Select(ix => ix.ue as AudioChannel)
                    .FirstOrDefault();

                ReceiveView currentNdiSender = audioChannel.GetSelectedAudio();

                if (currentNdiSender != null)
                {
                    setNdiReceiveViewerVolume(currentNdiSender, vol);
                }
            }
        }

        /// <summary>
        /// Both slider handlers call this method to write the volume; it applies the value as
        /// given, without clamping or scaling.
        /// </summary>
        private void setNdiReceiveViewerVolume(ReceiveView ndiReceiveViewer, double volumeLevel)
        {
            // The double is narrowed to float, so a slider value of 0.75 becomes 0.75f, and very
            // long fractions lose precision.
            ndiReceiveViewer.StreamVolume = (float)volumeLevel;
        }
    }

}
