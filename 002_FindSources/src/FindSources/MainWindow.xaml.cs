/*
 * Builds, refreshes and tears down two panels of NDI receiver tiles, one panel per selected source
 * group, and handles clicks on a tile's video preview. Selected_Group_One and Selected_Group_Two
 * read the current group selection and reload the source rows from db. They then dispose the
 * previous receivers through Clear_Rec or Clear_Rec_Two, empty the receiver lists and the panel,
 * and add one tile for every row flagged for that group. GetStackPanelGroupOne builds a group-one
 * tile and registers its two ReceiveView instances in bd_Studio and bd_Comms, the shared lists the
 * next refresh disposes; it also records the border in m_previewBorders and the tile in grp_One. A
 * click on a preview border mutes or unmutes that tile's comms source on the comms receiver
 * belonging to the tile's group.
 */
using System;
using System.ServiceModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using TelroVio;
using TelroVio.Models;
using NewTek.NDI;
using NewTek.NDI.WPF;
using NAudio;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using System.Windows.Input;
using System.Net.NetworkInformation;
using FindSources.Models;
using System.Linq.Expressions;
using System.Windows.Interop;
using Point = System.Windows.Point;
using System.Windows.Controls.Primitives;

namespace FindSources
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Rebuilds GroupOneStackPanel for the group named in Grp_One. The six branches differ only
        /// in which GrpID_n flag filters the rows and which group string is handed to each tile. If
        /// Grp_One contains none of GrpID_0 to GrpID_5, nothing is reloaded, disposed or cleared,
        /// so the panel keeps its current tiles.
        /// </summary>
        public void Selected_Group_One()
        {
            // Branches are tested from GrpID_0 upward with Contains, so the first group string
            // found in Grp_One picks the branch; a value holding both GrpID_0 and GrpID_3 is
            // handled as GrpID_0.
            if (Grp_One.Contains("GrpID_0"))
            {
                // The rows are read again on every selection, so sources added or regrouped since
                // the last refresh are picked up; grps is a field and keeps this latest result
                // afterwards.
                grps = db.checkIfSourceTableContainsData("PublicSources");

                // Order matters: the old receivers are disposed while bd_Comms and bd_Studio still
                // reference them, because the next two lines drop those references and
                // GetStackPanelGroupOne then refills the lists with the new tiles' receivers only.
                Clear_Rec();
                bd_Comms.Clear();
                bd_Studio.Clear();

                // Removing the old tiles before the loop keeps the panel from showing old and new
                // tiles together; their receivers were already disposed above.
                GroupOneStackPanel.Children.Clear();
                foreach (var item in grps)
                {
                    // The flag is compared through its text, so a row is included only when
                    // GrpID_0 renders as text containing True; False or any other value leaves the
                    // source out of this group.
                    if (item.GrpID_0.ToString().Contains("True"))
                    {
                        // The group string passed here ends up on the tile's group button, preview
                        // border and grp_One record, which is how later clicks are traced back to
                        // GrpID_0.
                        StackPanel grp = GetStackPanelGroupOne(item.VideoSN, item.CommsSN, "GrpID_0");
                        // Each tile gets its own ImageBrush over the shared Resource_Background
                        // image, drawn behind the whole tile including its header.
                        grp.Background = new ImageBrush(Resource_Background);
                        GroupOneStackPanel.Children.Add(grp);
                    }
                }
            }
            else if (Grp_One.Contains("GrpID_1"))
            {
                // Same steps as the GrpID_0 branch, filtering on GrpID_1 and tagging tiles with
                // GrpID_1; the branches that follow repeat this for groups 2 to 5.
                grps = db.checkIfSourceTableContainsData("PublicSources");

                Clear_Rec();
                bd_Comms.Clear();
                bd_Studio.Clear();

                GroupOneStackPanel.Children.Clear();
                foreach (var item in grps)
                {

                    if (item.GrpID_1.ToString().Contains("True"))
                    {
                        StackPanel grp = GetStackPanelGroupOne(item.VideoSN, item.CommsSN, "GrpID_1");
                        grp.Background = new ImageBrush(Resource_Background);
                        GroupOneStackPanel.Children.Add(grp);
                    }
                }
            }
            else if (Grp_One.Contains("GrpID_2"))
            {
                grps = db.checkIfSourceTableContainsData("PublicSources");

                Clear_Rec();
                bd_Comms.Clear();
                bd_Studio.Clear();

                GroupOneStackPanel.Children.Clear();
                foreach (var item in grps)
                {
                    if (item.GrpID_2.ToString().Contains("True"))
                    {
                        StackPanel grp = GetStackPanelGroupOne(item.VideoSN, item.CommsSN, "GrpID_2");
                        grp.Background = new ImageBrush(Resource_Background);
                        GroupOneStackPanel.Children.Add(grp);
                    }
                }
            }
            else if (Grp_One.Contains("GrpID_3"))
            {
                grps = db.checkIfSourceTableContainsData("PublicSources");

                Clear_Rec();
                bd_Comms.Clear();
                bd_Studio.Clear();

                GroupOneStackPanel.Children.Clear();
                foreach (var item in grps)
                {

                    if (item.GrpID_3.ToString().Contains("True"))
                    {
                        StackPanel grp = GetStackPanelGroupOne(item.VideoSN, item.CommsSN, "GrpID_3");
                        grp.Background = new ImageBrush(Resource_Background);
                        GroupOneStackPanel.Children.Add(grp);
                    }
                }
            }
            else if (Grp_One.Contains("GrpID_4"))
            {
                // Group 4 branch: identical steps, with the GrpID_4 flag as the filter.
                grps = db.checkIfSourceTableContainsData("PublicSources");

                Clear_Rec();
                bd_Comms.Clear();
                bd_Studio.Clear();

                GroupOneStackPanel.Children.Clear();
                foreach (var item in grps)
                {
                    if (item.GrpID_4.ToString().Contains("True"))
                    {
                        StackPanel grp = GetStackPanelGroupOne(item.VideoSN, item.CommsSN, "GrpID_4");
                        grp.Background = new ImageBrush(Resource_Background);
                        GroupOneStackPanel.Children.Add(grp);
                    }
                }
            }
            else if (Grp_One.Contains("GrpID_5"))
            {
                // Last branch, group 5; a Grp_One matching none of the six falls through with no
                // change.
                grps = db.checkIfSourceTableContainsData("PublicSources");

                Clear_Rec();
                bd_Comms.Clear();
                bd_Studio.Clear();

                GroupOneStackPanel.Children.Clear();
                foreach (var item in grps)
                {
                    if (item.GrpID_5.ToString().Contains("True"))
                    {
                        StackPanel grp = GetStackPanelGroupOne(item.VideoSN, item.CommsSN, "GrpID_5");
                        grp.Background = new ImageBrush(Resource_Background);
                        GroupOneStackPanel.Children.Add(grp);
                    }
                }
            }

        }

        /// <summary>
        /// Mirror of Selected_Group_One for the second panel: it reads Grp_Two, disposes and clears
        /// the _two receiver lists through Clear_Rec_Two, and builds tiles with
        /// GetStackPanelGroupTwo into GroupTwoStackPanel. Both panels read the same table, so a row
        /// flagged for the groups chosen in both panels appears in both. An unmatched Grp_Two
        /// leaves this panel untouched.
        /// </summary>
        public void Selected_Group_Two()
        {
            // As in group one, the first of GrpID_0 to GrpID_5 contained in Grp_Two chooses the
            // branch.
            if (Grp_Two.Contains("GrpID_0"))
            {
                grps = db.checkIfSourceTableContainsData("PublicSources");

                // Disposal precedes clearing for the same reason as in Selected_Group_One; the
                // group-one lists are not touched, so the other panel's receivers keep running.
                Clear_Rec_Two();
                bd_Comms_two.Clear();
                bd_Studio_two.Clear();

                GroupTwoStackPanel.Children.Clear();
                foreach (var item in grps)
                {
                    // Rows whose GrpID_0 flag does not render as True are skipped, so an empty or
                    // unflagged table leaves the panel empty.
                    if (item.GrpID_0.ToString().Contains("True"))
                    {
                        StackPanel grp = GetStackPanelGroupTwo(item.VideoSN, item.CommsSN, "GrpID_0");
                        grp.Background = new ImageBrush(Resource_Background);
                        GroupTwoStackPanel.Children.Add(grp);
                    }
                }
            }
            else if (Grp_Two.Contains("GrpID_1"))
            {
                grps = db.checkIfSourceTableContainsData("PublicSources");

                Clear_Rec_Two();
                bd_Comms_two.Clear();
                bd_Studio_two.Clear();

                GroupTwoStackPanel.Children.Clear();
                foreach (var item in grps)
                {
                    if (item.GrpID_1.ToString().Contains("True"))
                    {
                        StackPanel grp = GetStackPanelGroupTwo(item.VideoSN, item.CommsSN, "GrpID_1");
                        grp.Background = new ImageBrush(Resource_Background);
                        GroupTwoStackPanel.Children.Add(grp);
                    }
                }
            }
            else if (Grp_Two.Contains("GrpID_2"))
            {
                grps = db.checkIfSourceTableContainsData("PublicSources");

                Clear_Rec_Two();
                bd_Comms_two.Clear();
                bd_Studio_two.Clear();

                GroupTwoStackPanel.Children.Clear();
                foreach (var item in grps)
                {
                    if (item.GrpID_2.ToString().Contains("True"))
                    {
                        StackPanel grp = GetStackPanelGroupTwo(item.VideoSN, item.CommsSN, "GrpID_2");
                        grp.Background = new ImageBrush(Resource_Background);
                        GroupTwoStackPanel.Children.Add(grp);
                    }
                }
            }
            else if (Grp_Two.Contains("GrpID_3"))
            {
                grps = db.checkIfSourceTableContainsData("PublicSources");

                Clear_Rec_Two();
                bd_Comms_two.Clear();
                bd_Studio_two.Clear();

                GroupTwoStackPanel.Children.Clear();
                foreach (var item in grps)
                {
                    if (item.GrpID_3.ToString().Contains("True"))
                    {
                        StackPanel grp = GetStackPanelGroupTwo(item.VideoSN, item.CommsSN, "GrpID_3");
                        grp.Background = new ImageBrush(Resource_Background);
                        GroupTwoStackPanel.Children.Add(grp);
                    }
                }
            }
            else if (Grp_Two.Contains("GrpID_4"))
            {
                grps = db.checkIfSourceTableContainsData("PublicSources");

                Clear_Rec_Two();
                bd_Comms_two.Clear();
                bd_Studio_two.Clear();

                GroupTwoStackPanel.Children.Clear();
                foreach (var item in grps)
                {
                    if (item.GrpID_4.ToString().Contains("True"))
                    {
                        StackPanel grp = GetStackPanelGroupTwo(item.VideoSN, item.CommsSN, "GrpID_4");
                        grp.Background = new ImageBrush(Resource_Background);
                        GroupTwoStackPanel.Children.Add(grp);
                    }
                }
            }
            else if (Grp_Two.Contains("GrpID_5"))
            {
                grps = db.checkIfSourceTableContainsData("PublicSources");

                Clear_Rec_Two();
                bd_Comms_two.Clear();
                bd_Studio_two.Clear();

                GroupTwoStackPanel.Children.Clear();
                foreach (var item in grps)
                {
                    if (item.GrpID_5.ToString().Contains("True"))
                    {
                        StackPanel grp = GetStackPanelGroupTwo(item.VideoSN, item.CommsSN, "GrpID_5");
                        grp.Background = new ImageBrush(Resource_Background);
                        GroupTwoStackPanel.Children.Add(grp);
                    }
                }
            }

        }

        /// <summary>
        /// Disposes every receiver held in bd_Comms and bd_Studio but does not remove them from the
        /// lists; the callers clear both lists right after calling this.
        /// </summary>
        public void Clear_Rec()
        {
            // The Count test only skips an empty list; a foreach over an empty list would do
            // nothing anyway.
            if (bd_Comms.Count != 0)
            {
                // Each comms receiver is disposed even though its tile may still be a child of
                // GroupOneStackPanel until the panel is cleared.
                foreach (ReceiveView view in bd_Comms)
                {
                    view.Dispose();
                }
            }

            if (bd_Studio.Count != 0)
            {
                foreach (ReceiveView view in bd_Studio)
                {
                    view.Dispose();
                }
            }
        }

        /// <summary>
        /// Second-panel counterpart of Clear_Rec, working only on bd_Comms_two and bd_Studio_two,
        /// so group-one receivers are unaffected.
        /// </summary>
        public void Clear_Rec_Two()
        {
            if (bd_Comms_two.Count != 0)
            {
                foreach (ReceiveView view in bd_Comms_two)
                {
                    view.Dispose();
                }
            }

            if (bd_Studio_two.Count != 0)
            {
                foreach (ReceiveView view in bd_Studio_two)
                {
                    view.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds one tile: a header, a video preview inside a clickable border, a row of group,
        /// headset, mute and settings buttons, and a vertical volume slider. The tile's preview and
        /// comms receivers are added to bd_Studio and bd_Comms so Clear_Rec can dispose them, and
        /// the tile is recorded in grp_One. The literal string "null" in meldeFenSource means there
        /// is no video source. In that case the comms source name is used for control names, and
        /// the preview is left unconnected.
        /// </summary>
        private StackPanel GetStackPanelGroupOne(string meldeFenSource, string meldeFenCommsSource, string grp)
        {

            TextBlock header = new TextBlock();
            Color fontColor = (Color)ColorConverter.ConvertFromString("#505050");
            header.Foreground = new SolidColorBrush(fontColor);
            header.FontSize = 20;
            header.FontWeight = FontWeights.Bold;
            header.FontFamily = new FontFamily(new Uri("pack://application:,,,/"), "./Fonts/#Lato");
            header.Margin = new Thickness(18, 15, 0, 10);

            // The header always shows the trimmed comms source name, even when a separate video
            // source is present.
            header.Text = Helper.trimNdiSourceName(meldeFenCommsSource);

            // Button row grid; it is placed under the preview, in the second row of the tile's
            // outer grid.
            Grid gridParent = new Grid();
            gridParent.Height = 60;
            gridParent.Width = 210;

            ColumnDefinition gridColParent_0 = new ColumnDefinition();
            ColumnDefinition gridColParent_1 = new ColumnDefinition();
            ColumnDefinition gridColParent_2 = new ColumnDefinition();
            ColumnDefinition gridColParent_3 = new ColumnDefinition();

            gridParent.ColumnDefinitions.Add(gridColParent_0);
            gridParent.ColumnDefinitions.Add(gridColParent_1);
            gridParent.ColumnDefinitions.Add(gridColParent_2);
            gridParent.ColumnDefinitions.Add(gridColParent_3);

            RowDefinition gridRowParent_0 = new RowDefinition();
            RowDefinition gridRowParent_1 = new RowDefinition();

            gridParent.RowDefinitions.Add(gridRowParent_0);
            gridParent.RowDefinitions.Add(gridRowParent_1);
            gridParent.HorizontalAlignment = HorizontalAlignment.Left;
            gridParent.Margin = new Thickness(20, 8, 0, 0);



            Image sdiImage = new Image();
            sdiImage.Width = 20;
            sdiImage.Height = 20;
            sdiImage.Source = Resource_Icon_SDI_White;
            sdiImage.Visibility = System.Windows.Visibility.Hidden;


            // HostName and Grp carry the comms source name and group string, so
            // GroupImage_MouseDown can tell which tile and group were clicked.
            GroupingImage groupImage = new GroupingImage();
            groupImage.Width = 30;
            groupImage.Height = 30;
            groupImage.HostName = meldeFenCommsSource;
            groupImage.Grp = grp;
            groupImage.Source = Resource_Icon_Group_White;
            groupImage.MouseDown += GroupImage_MouseDown;
            groupImage.Visibility = System.Windows.Visibility.Visible;

            // Per-tile volume slider; its Name, like the button names below, is built from the
            // video source when there is one and from the comms source otherwise.
            Slider panelVolumeSlider = new Slider();
            if (meldeFenSource != "null")
            {
                // Hyphens become underscores because a WPF element Name must be a valid
                // identifier; for example a host name of cam-01 gives vol_cam_01.
                panelVolumeSlider.Name = "vol_" + Helper.GetHostName(meldeFenSource).Replace("-", "_");
            }
            else
            {
                panelVolumeSlider.Name = "vol_" + Helper.GetHostName(meldeFenCommsSource).Replace("-", "_");
            }
            panelVolumeSlider.Orientation = System.Windows.Controls.Orientation.Vertical;
            Style sliderstyle = this.FindResource("AppSliderStyle") as Style;
            panelVolumeSlider.Margin = new Thickness(-50, 0, 0, 35);
            panelVolumeSlider.Style = sliderstyle;
            // With Minimum left at 0, a maximum of 10 and snapping to ticks every 2, the slider
            // can only hold 0, 2, 4, 6, 8 or 10.
            panelVolumeSlider.Maximum = 10;
            panelVolumeSlider.MinHeight = 120;
            // The slider starts at 0 and the preview receiver's volume is set from this same value
            // below, so both agree when the tile first appears.
            panelVolumeSlider.Value = 0;
            panelVolumeSlider.IsSnapToTickEnabled = true;
            panelVolumeSlider.TickFrequency = 2;
            panelVolumeSlider.ValueChanged += panelVolumeSlider_ValueChanged;

            panelVolumeSlider.TouchDown += SizeSlider_TouchDown;
            panelVolumeSlider.Height = 120;

            panelVolumeSlider.IsTabStop = false;

            // Video preview receiver for the tile; it is kept in bd_Studio so the next refresh can
            // dispose it.
            ReceiveView bd_Studio_Preview = new ReceiveView();
            // The preview and the comms receiver below get the same receiver name, built from this
            // PC's name.
            bd_Studio_Preview.ReceiverName = _thisPcName + "MeldeFenComms_Main";
            setNdiReceiveViewerVolume(bd_Studio_Preview, panelVolumeSlider.Value);
            bd_Studio_Preview.Margin = new Thickness(0, 0, 0, 0);
            bd_Studio_Preview.Height = 120;
            bd_Studio_Preview.Width = 210;

            // When meldeFenSource is the text null, no source is assigned and the preview stays
            // blank on the border's black background.
            if (meldeFenSource != "null")
            {
                bd_Studio_Preview.ConnectedSource = new Source(meldeFenSource, null);
                // Audio playback starts disabled on the preview receiver.
                bd_Studio_Preview.IsAudioEnabled = false;
            }

            // Registering here is what lets Clear_Rec reach this receiver; one left out of
            // bd_Studio would not be disposed on the next group change.
            bd_Studio.Add(bd_Studio_Preview);
            bd_Studio_Preview.MetaDataChanged += NdiReceiveViewer_MetaDataChanged;


            ReceiveViewBorder previewBorder = new ReceiveViewBorder(false, false, meldeFenCommsSource, grp);    // Source name is tag as this is working
            // Every preview border gets this same Name, so borders are told apart by their comms
            // source and group, not by Name.
            previewBorder.Name = "previewBorder";
            previewBorder.Height = 120;
            previewBorder.Width = 210;
            Color hostColor1 = (Color)ColorConverter.ConvertFromString("#505050");
            previewBorder.CornerRadius = new CornerRadius(2);
            previewBorder.BorderBrush = new SolidColorBrush(hostColor1);
            previewBorder.Background = new SolidColorBrush(Colors.Black);
            previewBorder.BorderThickness = new Thickness(2);
            previewBorder.Margin = new Thickness(20, 0, 0, 0);
            previewBorder.Child = bd_Studio_Preview;
            previewBorder.HorizontalAlignment = HorizontalAlignment.Left;
            // A single click mutes and a double click unmutes this tile's comms source within its
            // group; see ReceiveViewBorder_MouseLeftButtonDown.
            previewBorder.MouseLeftButtonDown += ReceiveViewBorder_MouseLeftButtonDown;

            previewBorder.AllowDrop = true;


            // Every border built for group one is appended to m_previewBorders as it is created.
            m_previewBorders.Add(previewBorder);

            // Comms receiver connected to the comms source; it is not placed in the visual tree
            // here, only held by bd_Comms, the audio controls and the grp_One record.
            ReceiveView comms_Studio = new ReceiveView();
            comms_Studio.ReceiverName = _thisPcName + "MeldeFenComms_Main";
            // Its volume starts at 1, while the preview's starts at the slider's 0.
            setNdiReceiveViewerVolume(comms_Studio, 1);
            comms_Studio.Margin = new Thickness(0, 3, 0, 3);
            var commsSource = Helper.GetCommsSource(meldeFenCommsSource);
            comms_Studio.ConnectedSource = new Source(meldeFenCommsSource, null);
            comms_Studio.IsAudioEnabled = false;
            // Kept in bd_Comms so Clear_Rec disposes it together with the preview on the next
            // refresh.
            bd_Comms.Add(comms_Studio);

            // AudioChannel and VolumeImage each receive both receivers, so their click handlers
            // can act on this tile's preview and comms audio together.
            AudioChannel headsetAudioButton = new AudioChannel(bd_Studio_Preview,
                                                                comms_Studio);
            headsetAudioButton.Width = 30;
            headsetAudioButton.Height = 30;
            if (meldeFenSource != "null")
            {
                // Names follow the same source choice and hyphen rule as the slider, so a tile's
                // controls share one suffix, for example imgHeadset_cam_01 beside vol_cam_01.
                headsetAudioButton.Name = "imgHeadset_" + Helper.GetHostName(meldeFenSource).Replace("-", "_");
                headsetAudioButton.Source = Resource_Icon_Headset_White;
                headsetAudioButton.MouseDown += HeadsetImage_MouseDown;
            }
            else
            {
                headsetAudioButton.Name = "imgHeadset_" + Helper.GetHostName(meldeFenCommsSource).Replace("-", "_");
                headsetAudioButton.Source = Resource_Icon_Headset_White;
                headsetAudioButton.MouseDown += HeadsetImage_MouseDown;
            }


            VolumeImage volumeImage = new VolumeImage(bd_Studio_Preview,
                                                                comms_Studio);

            volumeImage.Width = 30;
            volumeImage.Height = 30;

            // Only the Name differs between the two branches; both start with the green volume
            // icon and the same handler.
            if (meldeFenSource != "null")
            {
                volumeImage.Name = "imgVolumeMute_" + Helper.GetHostName(meldeFenSource).Replace("-", "_");
                volumeImage.Source = Resource_Icon_Volume_Green;
                volumeImage.MouseDown += VolumeImage_MouseDown;
            }
            else
            {
                volumeImage.Name = "imgVolumeMute_" + Helper.GetHostName(meldeFenCommsSource).Replace("-", "_");
                volumeImage.Source = Resource_Icon_Volume_Green;
                volumeImage.MouseDown += VolumeImage_MouseDown;
            }

            SettingsImage settingsImage = new SettingsImage();
            // SettingsImage keeps the full source name, not the host-only form used in its Name,
            // for SettingsImage_MouseDown to read.
            if (meldeFenSource != "null")
            {
                settingsImage.SourceName = meldeFenSource;
                settingsImage.Width = 30;
                settingsImage.Height = 30;
                settingsImage.Name = "imgSettings_" + Helper.GetHostName(meldeFenSource).Replace("-", "_");
                settingsImage.Source = Resource_Icon_Settings_White;
                settingsImage.MouseDown += SettingsImage_MouseDown;
            }
            else
            {
                settingsImage.SourceName = meldeFenCommsSource;
                settingsImage.Width = 30;
                settingsImage.Height = 30;
                settingsImage.Name = "imgSettings_" + Helper.GetHostName(meldeFenCommsSource).Replace("-", "_");
                settingsImage.Source = Resource_Icon_Settings_White;
                settingsImage.MouseDown += SettingsImage_MouseDown;
            }


            // Button order along the first row of the button grid: group, headset, mute, then
            // settings.
            Grid.SetRow(groupImage, 0);
            Grid.SetColumn(groupImage, 0);

            Grid.SetRow(headsetAudioButton, 0);
            Grid.SetColumn(headsetAudioButton, 1);

            Grid.SetRow(volumeImage, 0);
            Grid.SetColumn(volumeImage, 2);

            Grid.SetRow(settingsImage, 0);
            Grid.SetColumn(settingsImage, 4);

            // The order children are added only sets drawing order; the row and column values
            // attached above decide placement.
            gridParent.Children.Add(headsetAudioButton);
            gridParent.Children.Add(groupImage);
            gridParent.Children.Add(volumeImage);
            gridParent.Children.Add(settingsImage);


            // Outer tile grid: preview on top and buttons below in the wide first column, slider
            // in the narrow second column.
            Grid gridChild = new Grid();
            gridChild.Height = 167;
            gridChild.Width = 264;


            ColumnDefinition gridColChildMain_0 = new ColumnDefinition();
            // The 120 row height matches the preview and border height, and the 40 row holds the
            // button grid.
            gridColChildMain_0.Width = new GridLength(260);
            ColumnDefinition gridColChildMain_1 = new ColumnDefinition();
            gridColChildMain_1.Width = new GridLength(30);
            ColumnDefinition gridColChildMain_2 = new ColumnDefinition();


            RowDefinition gridRowChild_0 = new RowDefinition();
            gridRowChild_0.Height = new GridLength(120);
            RowDefinition gridRowChild_1 = new RowDefinition();
            gridRowChild_1.Height = new GridLength(40);


            gridChild.ColumnDefinitions.Add(gridColChildMain_0);
            gridChild.ColumnDefinitions.Add(gridColChildMain_1);
            gridChild.RowDefinitions.Add(gridRowChild_0);
            gridChild.RowDefinitions.Add(gridRowChild_1);


            Grid.SetRow(previewBorder, 0);
            Grid.SetColumn(previewBorder, 0);

            Grid.SetRow(gridParent, 1);
            Grid.SetColumn(gridParent, 0);
            gridChild.Children.Add(previewBorder);
            gridChild.Children.Add(gridParent);
            // The slider spans both rows, so it runs beside the preview and the button row.
            Grid.SetColumn(panelVolumeSlider, 1);
            Grid.SetRowSpan(panelVolumeSlider, 2);
            gridChild.Children.Add(panelVolumeSlider);



            // The header is added before the grid, so it is stacked above the preview and buttons;
            // the panel is returned as a StackPanel.
            ViewerPanel panel = new ViewerPanel();
            panel.Margin = new Thickness(0, 10, 10, 0);
            panel.Children.Add(header);
            panel.Children.Add(gridChild);
            panel.MilliSecondsToWait = 1000;

            // The grp_One record ties the comms source name and group string to the tile panel and
            // both receivers, so they can be found again by source and group.
            grp_One.Add(new TelroVio.Models.Grp_One(meldeFenCommsSource, panel, comms_Studio, bd_Studio_Preview, grp));
            return panel;
        }


        /// <summary>
        /// Mutes or unmutes the clicked tile's comms source on its group's comms receiver, using
        /// the border's Source and Grp. WPF raises this event on each press with a rising
        /// ClickCount, so a double click first runs the single-click branch with ClickCount 1 and
        /// then the double-click branch with ClickCount 2, ending unmuted with a blue border. A
        /// single click mutes and restores the #505050 border the tile starts with.
        /// </summary>
        private void ReceiveViewBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ReceiveViewBorder sendingButton = sender as ReceiveViewBorder;

            // Only ReceiveViewBorder senders are handled; for any other sender the cast yields
            // null and the click is ignored.
            if (sendingButton != null)
            {
                // ClickCount above 1 covers double, triple and further clicks, and each of them
                // unmutes again.
                if (e.ClickCount > 1)
                {
                    // Group strings are matched from GrpID_0 upward with Contains; GrpID_0 to
                    // GrpID_5 map in order to receiver_Comms_zero through receiver_Comms_five, and
                    // a Grp matching none changes nothing.
                    if (sendingButton.Grp.Contains("GrpID_0"))
                    {
                        // Blue marks a tile whose comms source has been unmuted.
                        sendingButton.BorderBrush = new SolidColorBrush(Colors.Blue);
                        receiver_Comms_zero.UnMute_BD(sendingButton.Source);
                    }
                    else if (sendingButton.Grp.Contains("GrpID_1"))
                    {
                        sendingButton.BorderBrush = new SolidColorBrush(Colors.Blue);
                        receiver_Comms_one.UnMute_BD(sendingButton.Source);
                    }
                    else if (sendingButton.Grp.Contains("GrpID_2"))
                    {
                        sendingButton.BorderBrush = new SolidColorBrush(Colors.Blue);
                        receiver_Comms_two.UnMute_BD(sendingButton.Source);
                    }
                    else if (sendingButton.Grp.Contains("GrpID_3"))
                    {
                        sendingButton.BorderBrush = new SolidColorBrush(Colors.Blue);
                        receiver_Comms_three.UnMute_BD(sendingButton.Source);
                    }
                    else if (sendingButton.Grp.Contains("GrpID_4"))
                    {
                        sendingButton.BorderBrush = new SolidColorBrush(Colors.Blue);
                        receiver_Comms_four.UnMute_BD(sendingButton.Source);
                    }
                    else if (sendingButton.Grp.Contains("GrpID_5"))
                    {
                        sendingButton.BorderBrush = new SolidColorBrush(Colors.Blue);
                        receiver_Comms_five.UnMute_BD(sendingButton.Source);
                    }
                }
                else if (e.ClickCount == 1)
                {
                    if (sendingButton.Grp.Contains("GrpID_0"))
                    {
                        
                        // The source is muted first and the border then reset to the same grey
                        // that GetStackPanelGroupOne gives every new border.
                        receiver_Comms_zero.Mute_BD(sendingButton.Source);
                        Color hostColor1 = (Color)ColorConverter.ConvertFromString("#505050");
                        sendingButton.BorderBrush = new SolidColorBrush(hostColor1);
                    }
                    else if (sendingButton.Grp.Contains("GrpID_1"))
                    {
                        
                        receiver_Comms_one.Mute_BD(sendingButton.Source);
                        Color hostColor1 = (Color)ColorConverter.ConvertFromString("#505050");
                        sendingButton.BorderBrush = new SolidColorBrush(hostColor1);
                    }
                    else if (sendingButton.Grp.Contains("GrpID_2"))
                    {
                       
                        receiver_Comms_two.Mute_BD(sendingButton.Source);
                        Color hostColor1 = (Color)ColorConverter.ConvertFromString("#505050");
                        sendingButton.BorderBrush = new SolidColorBrush(hostColor1);
                    }
                    else if (sendingButton.Grp.Contains("GrpID_3"))
                    {
                        
                        receiver_Comms_three.Mute_BD(sendingButton.Source);
                        Color hostColor1 = (Color)ColorConverter.ConvertFromString("#505050");
                        sendingButton.BorderBrush = new SolidColorBrush(hostColor1);
                    }
                    else if (sendingButton.Grp.Contains("GrpID_4"))
                    {
                       
                        receiver_Comms_four.Mute_BD(sendingButton.Source);
                        Color hostColor1 = (Color)ColorConverter.ConvertFromString("#505050");
                        sendingButton.BorderBrush = new SolidColorBrush(hostColor1);
                    }
                    else if (sendingButton.Grp.Contains("GrpID_5"))
                    {
                        
                        receiver_Comms_five.Mute_BD(sendingButton.Source);
                        Color hostColor1 = (Color)ColorConverter.ConvertFromString("#505050");
                        sendingButton.BorderBrush = new SolidColorBrush(hostColor1);
                    }
                }


            }
        }
    }
}
