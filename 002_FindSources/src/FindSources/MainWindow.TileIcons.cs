/*
 * Mouse and touch handlers for the icons on the source tiles of the main window. Headset and
 * volume icons are paired inside an inner Grid that sits in a Grid within a StackPanel of
 * GroupOneStackPanel or GroupTwoStackPanel, so each handler walks those nested children to find
 * the partner icon of the one clicked. Whether an icon is on or off is read from its image: the
 * Source is compared with the white resource, and anything else is treated as green. Group icons
 * mute or unmute a host on one of six comms receivers, chosen by a "GrpID_n" text in the icon's
 * Grp. The source selection menu shares m_skipNextLeftClick with the window-level click handler,
 * so the click that opens the menu does not also close it.
 */
namespace FindSources
{
    using TelroVio;
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.Remoting.Contexts;
    using System.Security.AccessControl;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Threading;
    using System.Windows.Input;
    using Point = System.Windows.Point;
    using static System.Windows.Input.Keyboard;
    using NewTek.NDI;
    using NAudio.Mixer;
    using Rectangle = System.Windows.Shapes.Rectangle;
    using static TelroVio.Helper;
    using System.Net.NetworkInformation;
    using System.ServiceProcess;
    using NAudio.Wave;
    using NewTek;

    public partial class MainWindow : Window
    {
        #region Icons MouseDown Event Functions

        /// <summary>
        /// Toggles a headset icon in GroupTwoStackPanel between white and green, switching the
        /// channel with audioToMeldeFenComms or audioToMeldeFenAudio. It then resets the paired
        /// VolumeImage and the selected receiver's volume, so both start again from their defaults
        /// after each switch.
        /// </summary>
        private void HeadsetImage_Mouse(object sender, MouseButtonEventArgs e)
        {
            //---------------------------------------------------------
            // color change from Green headset to White headset and vice versa

            if (sender is AudioChannel headsetImage)
            {
                // Current image source
                ImageSource currentImageSource = headsetImage.Source;

                // Get access to StackPanels containing images 
                var stackPanels = GroupTwoStackPanel.Children
                    .Cast<UIElement>()
                    .Where(element => element is StackPanel)
                    .Select(element => element as StackPanel)
                    .ToList();

                // Get access to grid which should contain the headset and volume icons 
                var imgBtnGrd = stackPanels
                    .SelectMany(panel => panel.Children.Cast<UIElement>())
                    .Where(child => child is Grid)
                    .SelectMany(s => (s as Grid).Children.Cast<UIElement>(), (s, subChild) => new { s, subChild })
                    .Where(@is => @is.subChild is Grid)
                    .SelectMany(iw => (iw.subChild as Grid).Children.Cast<UIElement>(), (iw, img) => new { iw, img })
                    .Where(iy => iy.img is AudioChannel && iy.img == headsetImage)
                    .Select(iz => iz.iw.subChild as Grid)
                    .FirstOrDefault();

                // Relies on the headset having been found inside an inner Grid of
                // GroupTwoStackPanel; if it was not, imgBtnGrd is null here. The volume icon is
                // taken as the first VolumeImage among that inner Grid's children.
                VolumeImage volumeImage = imgBtnGrd.Children
                    .Cast<UIElement>()
                   .Where(ue => ue is VolumeImage)
                   .Select(ue => ue as VolumeImage)
                   .FirstOrDefault();

                // Goes one level up from imgBtnGrd: it picks the outer Grid that has imgBtnGrd as
                // a direct child, because the Slider sits beside the icon grid there rather than
                // inside it.
                var imgGrid = stackPanels
                   .SelectMany(panel => panel.Children
                       .Cast<UIElement>(), (panel, panelItem) => new { panel, panelItem })
                   .Where(ja => ja.panelItem is Grid)
                   .SelectMany(jb => (jb.panelItem as Grid).Children
                       .Cast<UIElement>(), (jc, imgGrid) => new { jc, imgGrid })
                   .Where(jd => jd.imgGrid is Grid && jd.imgGrid == imgBtnGrd)
                   .Select(je => je.jc.panelItem as Grid)
                   .FirstOrDefault();

                Slider slider = imgGrid.Children
                    .Cast<UIElement>()
                    .Where(ue => ue is Slider)
                    .Select(ue => ue as Slider)
                    .FirstOrDefault();


                // Switch between headset images 
                if (currentImageSource == Resource_Icon_Headset_White)
                {
                    // White means the headset was off, so clicking it turns it green and selects
                    // the comms path.
                    headsetImage.Source = Resource_Icon_Headset_Green;
                    headsetImage.audioToMeldeFenComms();
                }
                else
                {
                    // Any Source other than the white resource, normally green, is switched back
                    // to white and to the audio path.
                    headsetImage.Source = Resource_Icon_Headset_White;
                    headsetImage.audioToMeldeFenAudio();
                }

                // Restore volume attributes to default
                volumeImage.Switch(headsetImage.IsCommsSelected());

                // The volume reset runs only when GetSelectedAudio returns a receiver; when it
                // returns null, only the icons change.
                var receiveViewer = headsetImage.GetSelectedAudio();

                if (receiveViewer != null)
                {
                    // Set default volume to 100%
                    setNdiReceiveViewerVolume(receiveViewer, 1.00f);
                }
            }
        }


        /// <summary>
        /// Marking the touch as handled stops the routed event at the slider, so parent elements do
        /// not react to it as well.
        /// </summary>
        private void SizeSlider_TouchDown(object sender, TouchEventArgs e)
        {
            // Set to handled so that change in size will not increase over multiple touches
            e.Handled = true;
        }


        /// <summary>
        /// Same as the touch-down handler, applied to the other touch event wired to the slider.
        /// </summary>
        private void SizeSlider_Touch(object sender, TouchEventArgs e)
        {
            // Set to handled so that change in size will not increase over multiple touches
            e.Handled = true;
        }


        /// <summary>
        /// Toggles a group icon and mutes or unmutes its host on the comms receiver that matches
        /// the icon's group. The icon image is the only record of the state, so the receiver call
        /// and the image change always happen together.
        /// </summary>
        private void GroupImage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // color change from Green group to White group and vice versa

            var groupingImage = sender as GroupingImage;

            var currentImageSource = groupingImage.Source as ImageSource;

            if (groupingImage != null)
            {
                // Set to Green

                if (currentImageSource == Resource_Icon_Group_White)
                {
                    // User clicked the WHITE group icon.  Unmute this source.

                    if (groupingImage.Grp.Contains("GrpID_0"))
                    {
                        // The group is found by substring, tested in order from GrpID_0 to
                        // GrpID_5, and the first match wins. For example, Grp "GrpID_3" fails the
                        // first three tests and calls receiver_Comms_three. If nothing matches, no
                        // receiver is called but the icon still turns green.
                        receiver_Comms_zero.UnMute_Source(groupingImage.HostName);
                    }
                    else if (groupingImage.Grp.Contains("GrpID_1"))
                    {
                        receiver_Comms_one.UnMute_Source(groupingImage.HostName);
                    }
                    else if (groupingImage.Grp.Contains("GrpID_2"))
                    {
                        receiver_Comms_two.UnMute_Source(groupingImage.HostName);
                    }
                    else if (groupingImage.Grp.Contains("GrpID_3"))
                    {
                        receiver_Comms_three.UnMute_Source(groupingImage.HostName);
                    }
                    else if (groupingImage.Grp.Contains("GrpID_4"))
                    {
                        receiver_Comms_four.UnMute_Source(groupingImage.HostName);
                    }
                    else if (groupingImage.Grp.Contains("GrpID_5"))
                    {
                        receiver_Comms_five.UnMute_Source(groupingImage.HostName);
                    }

                    // The image is changed only after the unmute call, so the next click reads
                    // green and takes the mute branch.
                    groupingImage.Source = Resource_Icon_Group_Green;
                }
                else
                {
                    // User clicked the GREEN group icon.  Mute this source.

                    if (groupingImage.Grp.Contains("GrpID_0"))
                    {
                        // The mute branch uses the same order of group tests, so each GrpID value
                        // reaches the same receiver for both mute and unmute.
                        receiver_Comms_zero.Mute_Source(groupingImage.HostName);
                    }
                    else if (groupingImage.Grp.Contains("GrpID_1"))
                    {
                        receiver_Comms_one.Mute_Source(groupingImage.HostName);
                    }
                    else if (groupingImage.Grp.Contains("GrpID_2"))
                    {
                        receiver_Comms_two.Mute_Source(groupingImage.HostName);
                    }
                    else if (groupingImage.Grp.Contains("GrpID_3"))
                    {
                        receiver_Comms_three.Mute_Source(groupingImage.HostName);
                    }
                    else if (groupingImage.Grp.Contains("GrpID_4"))
                    {
                        receiver_Comms_four.Mute_Source(groupingImage.HostName);
                    }
                    else if (groupingImage.Grp.Contains("GrpID_5"))
                    {
                        receiver_Comms_five.Mute_Source(groupingImage.HostName);
                    }

                    // Set to White
                    groupingImage.Source = Resource_Icon_Group_White;
                }
            }
        }


        /// <summary>
        /// The cursor position is taken relative to the main window and passed to PublicSources,
        /// which uses it to place the menu.
        /// </summary>
        private void MainViewerSettingsImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Open menu with available sources at the clicked position

            Point cursorPosition = e.GetPosition(this);

            // Any menu that is already open is closed first, so at most one PublicSources window
            // exists at a time.
            CloseSourceSelectionMenu();

            PublicSources = new PublicSources(TheMainWindow, cursorPosition);
            PublicSources.Show();

            // This is needed to make sure the next TheMainWindow_MouseLeftButtonDown()
            // event doesnt close the newly created PublicSources menu

            m_skipNextLeftClick = true;
        }


        /// <summary>
        /// Closes the source menu on any left click in the window unless the flag is set. The flag
        /// is cleared on every call, so it skips exactly one close.
        /// </summary>
        private void TheMainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Close the available sources menu whenever a mouse left click is detected

            if (!m_skipNextLeftClick) CloseSourceSelectionMenu();
            m_skipNextLeftClick = false;
        }


        /// <summary>
        /// Does nothing when no menu is open. Setting the field to null after Close keeps later
        /// calls, and the next open, from touching the window that was already closed.
        /// </summary>
        private void CloseSourceSelectionMenu()
        {
            if (PublicSources != null)
            {
                PublicSources.Close();
                PublicSources = null;
            }

        }


        /// <summary>
        /// Opens the device's login page for the source shown on the clicked settings icon.
        /// </summary>
        private void SettingsImage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Open browser to the device configuration settings page

            var image = sender as SettingsImage;

            if (image != null)
            {
                //
                // Extract IP address
                //

                string ipAddress = GetHostName(image.SourceName);

                string url = String.Format("http://{0}/login", ipAddress);

                // The URL is handed to the shell, which opens it with the default handler for http
                // links.
                Process.Start(url);
            }
        }


        /// <summary>
        /// Volume toggle for tiles in GroupOneStackPanel; it walks the tree the same way as
        /// VolumeImage_Mouse, which handles GroupTwoStackPanel.
        /// </summary>
        private void VolumeImage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //---------------------------------------------------------
            // color change from Green volume to White volume and vice versa

            var volumeImage = sender as VolumeImage;

            if (volumeImage != null)
            {
                // Current image source
                ImageSource currentImageSource = volumeImage.Source;

                // Get access to StackPanels containing images      
                var stackPanels = GroupOneStackPanel.Children
                    .Cast<UIElement>()
                    .Where(element => element is StackPanel)
                    .Select(element => element as StackPanel)
                    .ToList();

                // Get access to grid which should contain the headset and volume icons 
                var imgBtnGrd = stackPanels
                    .SelectMany(panel => panel.Children.Cast<UIElement>())
                    .Where(child => child is Grid)
                    .SelectMany(s => (s as Grid).Children.Cast<UIElement>(), (s, subChild) => new { s, subChild })
                    .Where(@is => @is.subChild is Grid)
                    .SelectMany(iw => (iw.subChild as Grid).Children.Cast<UIElement>(), (iw, img) => new { iw, img })
                    .Where(iy => iy.img is VolumeImage && iy.img == volumeImage)
                    .Select(iz => iz.iw.subChild as Grid)
                    .FirstOrDefault();


                // The partner headset is the first AudioChannel in the same inner Grid; this
                // relies on the volume icon having been found there, so that imgBtnGrd is not
                // null.
                var headsetImage = imgBtnGrd.Children
                    .Cast<UIElement>()
                    .Where(ue => ue is AudioChannel)
                    .Select(ue => ue as AudioChannel)
                    .FirstOrDefault();

                // Switch volume image color
                if (currentImageSource == Resource_Icon_Volume_White)
                {
                    volumeImage.Source = Resource_Icon_Volume_Green;

                    // Enabling passes the headset's IsCommsSelected, so the volume control follows
                    // whichever path, comms or audio, the headset currently has selected.
                    volumeImage.volumeEnabled(headsetImage.IsCommsSelected());
                }
                else
                {
                    volumeImage.Source = Resource_Icon_Volume_White;

                    // Disabling needs no headset state, so the partner lookup matters only in the
                    // enable branch.
                    volumeImage.volumeDisabled();
                }
            }
        }


        /// <summary>
        /// Same toggle as VolumeImage_MouseDown but searching GroupTwoStackPanel. It uses a pattern
        /// match, so a sender that is not a VolumeImage is ignored.
        /// </summary>
        private void VolumeImage_Mouse(object sender, MouseButtonEventArgs e)
        {
            //---------------------------------------------------------
            // color change from Green volume to White volume and vice versa

            if (sender is VolumeImage volumeImage)
            {
                // Current image source
                ImageSource currentImageSource = volumeImage.Source;

                // Get access to StackPanels containing images       
                var stackPanels = GroupTwoStackPanel.Children
                    .Cast<UIElement>()
                    .Where(element => element is StackPanel)
                    .Select(element => element as StackPanel)
                    .ToList();

                // Get access to grid which should contain the headset and volume icons 
                var imgBtnGrd = stackPanels
                    .SelectMany(panel => panel.Children.Cast<UIElement>())
                    .Where(child => child is Grid)
                    .SelectMany(s => (s as Grid).Children.Cast<UIElement>(), (s, subChild) => new { s, subChild })
                    .Where(@is => @is.subChild is Grid)
                    .SelectMany(iw => (iw.subChild as Grid).Children.Cast<UIElement>(), (iw, img) => new { iw, img })
                    .Where(iy => iy.img is VolumeImage && iy.img == volumeImage)
                    .Select(iz => iz.iw.subChild as Grid)
                    .FirstOrDefault();

                // The headset partner is found in the same inner Grid as the clicked volume icon,
                // the same way as in the GroupOneStackPanel handler.
                var headsetImage = imgBtnGrd.Children
                    .Cast<UIElement>()
                    .Where(ue => ue is AudioChannel)
                    .Select(ue => ue as AudioChannel)
                    .FirstOrDefault();


                // Switch volume image color
                if (currentImageSource == Resource_Icon_Volume_White)
                {
                    volumeImage.Source = Resource_Icon_Volume_Green;

                    // Turning volume on reads the headset's mode, so a headset toggle made earlier
                    // in HeadsetImage_Mouse decides which path the volume is enabled for.
                    volumeImage.volumeEnabled(headsetImage.IsCommsSelected());
                }
                else
                {
                    volumeImage.Source = Resource_Icon_Volume_White;

                    volumeImage.volumeDisabled();
                }
            }
        }

        #endregion

    }
}
