/*
 * Builds the tiles kept in the group-two lists and keeps their borders and audio icons current.
 * Each call to GetStackPanelGroupTwo creates a panel holding a titled NDI preview, a second comms
 * receiver, a row of icons and a vertical volume slider. It records those pieces in bd_Studio_two,
 * bd_Comms_two, m_previewBorders and grp_Two. Metadata arriving on a preview receiver is matched
 * back to its border through m_previewBorders and parsed as tally. The border then turns red for
 * program, green for preview, or back to grey, and the colour change is marshalled to the UI
 * thread. A headset click handler walks the element tree under GroupOneStackPanel to find the
 * clicked icon's neighbours, then toggles between studio and comms audio.
 */
using TelroVio;
using TelroVio.Models;
using System;
using System.Windows;
using System.Windows.Media;
using NewTek.NDI.WPF;
using NewTek.NDI;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Controls;
using NAudio.Wave;
using System.Xml;
using System.ServiceModel;
using System.Linq;


namespace FindSources
{
    /// <summary>
    /// The tiles of the group that side two follows, and the tally colours of their borders.
    /// </summary>
    public partial class MainWindow : Window
    {
        #region MainWindow Code

        #region Get StackPanel
        /// <summary>
        /// Builds one tile and returns it for the caller to place. meldeFenSource may be the
        /// literal string "null" rather than a null reference. In that case every element name and
        /// the settings target fall back to the comms source, and the preview gets no connected
        /// source. Each call also appends one entry to each of bd_Studio_two, bd_Comms_two,
        /// m_previewBorders and grp_Two.
        /// </summary>
        private StackPanel GetStackPanelGroupTwo(string meldeFenSource, string meldeFenCommsSource, string grp)
        {
				var txtSourceName = new TextBlock();
				var textColor = (Color)ColorConverter.ConvertFromString("#505050");
				txtSourceName.Foreground = new SolidColorBrush(textColor);
				txtSourceName.FontSize = 20;
				txtSourceName.FontWeight = FontWeights.Bold;
				// The pack URI loads the font from the application's own resources; the part after
				// '#' names the family inside the Fonts folder.
				txtSourceName.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/"), "./Fonts/#Lato");
				
				txtSourceName.Margin = new Thickness(18, 15, 0, 10);
				// The title always shows the trimmed comms source name, even when a studio source
				// is present.
				txtSourceName.Text = Helper.trimNdiSourceName(meldeFenCommsSource);

				//Grid with the icons
				var grdIconGrid = new Grid();
				grdIconGrid.Height = 60;
				grdIconGrid.Width = 210;

				// Column and row definitions default to star sizing, so the 210 by 60 grid splits
				// into four columns of about 52 and two rows of 30. The 30-high icons fit the
				// first row.
				var column1 = new ColumnDefinition();
				var column2 = new ColumnDefinition();
				var column3 = new ColumnDefinition();
				var column4 = new ColumnDefinition();
				grdIconGrid.ColumnDefinitions.Add(column1);
				grdIconGrid.ColumnDefinitions.Add(column2);
				grdIconGrid.ColumnDefinitions.Add(column3);
				grdIconGrid.ColumnDefinitions.Add(column4);

				var imgColumn1 = new RowDefinition();
				var imgColumn2 = new RowDefinition();
				grdIconGrid.RowDefinitions.Add(imgColumn1);
				grdIconGrid.RowDefinitions.Add(imgColumn2);

				grdIconGrid.HorizontalAlignment = HorizontalAlignment.Left;
				grdIconGrid.Margin = new Thickness(20, 8, 0, 0);

				//SDI Audio icon ClickImage
				var imgAudioType = new Image();
				imgAudioType.Width = 20;
				imgAudioType.Height = 20;


				imgAudioType.Source = Resource_Icon_SDI_White;
				imgAudioType.Visibility = Visibility.Hidden;

				//Groups Icon
				GroupingImage imgGroupingMode = new GroupingImage();
				imgGroupingMode.Width = 30;
				imgGroupingMode.Height = 30;
				// The grouping icon carries the comms source and group itself, so a click's sender
				// is enough to tell which tile it came from.
				imgGroupingMode.HostName = meldeFenCommsSource;

				imgGroupingMode.Grp = grp;
				imgGroupingMode.Source = Resource_Icon_Group_White;
				imgGroupingMode.MouseDown += new MouseButtonEventHandler(GroupImage_MouseDown);
				imgGroupingMode.Visibility = Visibility.Visible;

				//Volume Slider ClickImage
				Slider panelVolumeSlider = new Slider();

				if (meldeFenSource != "null")
				{
					// Element names must be valid identifiers, and WPF rejects '-' in a Name, so
					// hyphens become underscores. For example, a host name of STUDIO-A gives
					// vol_STUDIO_A.
					panelVolumeSlider.Name = "vol_" + TelroVio.Helper.GetHostName(meldeFenSource).Replace("-", "_");
				}
				else
				{
					panelVolumeSlider.Name = "vol_" + TelroVio.Helper.GetHostName(meldeFenCommsSource).Replace("-", "_");
				}

				panelVolumeSlider.Orientation = Orientation.Vertical;

				Style itemContainerStyle2 = FindResource("AppSliderStyle") as Style;

				panelVolumeSlider.Margin = new Thickness(-50, 0, 0, 35);
				panelVolumeSlider.Style = itemContainerStyle2;
				// With the default Minimum of 0, Maximum 10, TickFrequency 2 and snapping on, the
				// slider only settles on 0, 2, 4, 6, 8 or 10.
				panelVolumeSlider.Maximum = 10;
				panelVolumeSlider.MinHeight = 120;
				panelVolumeSlider.Value = 0;
				panelVolumeSlider.IsSnapToTickEnabled = true;
				panelVolumeSlider.TickFrequency = 2;

				//Event Handlers
				panelVolumeSlider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(panelVolumeSlider_ValueChange);
				panelVolumeSlider.TouchDown += SizeSlider_Touch;

				panelVolumeSlider.Height = 120;
				panelVolumeSlider.IsTabStop = false;

				//Preview View
				var ndiReceiveViewer = new ReceiveView();
				// Both receivers in a tile use the same receiver name, built from this PC's name.
				ndiReceiveViewer.ReceiverName = _thisPcName + "MeldeFenComms_Main";
				// The studio receiver's volume starts in step with the slider's initial value of
				// 0.
				setNdiReceiveViewerVolume(ndiReceiveViewer, panelVolumeSlider.Value);

				ndiReceiveViewer.Margin = new Thickness(0, 0, 0, 0);
				ndiReceiveViewer.Height = 120;
				ndiReceiveViewer.Width = 210;
				// A preview is connected only when a real studio source was passed. With "null"
				// the preview stays unconnected but is still registered and framed like any other.
				if (meldeFenSource != "null")
				{
					ndiReceiveViewer.ConnectedSource = new Source(meldeFenSource, null);
					ndiReceiveViewer.IsAudioEnabled = false;
				}
				bd_Studio_two.Add(ndiReceiveViewer);

				// Tally arrives through this event. The handler has only the sender to go on and
				// finds the border by looking for the one whose Child is that receiver.
				ndiReceiveViewer.MetaDataChanged += new ReceiveView.MetaDataChangedEventHandler(NdiReceiveViewer_MetaDataChanged);

				// The border's resting look (#505050, thickness 2, corner radius 2, black
				// background) is the same one SetTallyBorderFromMainWindowThread restores when
				// neither tally flag is set.
				ReceiveViewBorder previewBorder = new ReceiveViewBorder(false , false, meldeFenCommsSource, grp);
				previewBorder.Name = "previewBorder";
				previewBorder.Height = 120;
				previewBorder.Width = 210;
				var color = (Color)ColorConverter.ConvertFromString("#505050");
				previewBorder.CornerRadius = new CornerRadius(2);
				previewBorder.BorderBrush = new SolidColorBrush(color);
				previewBorder.Background = new SolidColorBrush(Colors.Black);
				previewBorder.BorderThickness = new Thickness(2);
				previewBorder.Margin = new Thickness(20, 0, 0, 0);
				previewBorder.Child = ndiReceiveViewer;
				previewBorder.HorizontalAlignment = HorizontalAlignment.Left;
				previewBorder.MouseLeftButtonDown += new MouseButtonEventHandler(ReceiveViewBorder_MouseLeftButtonDown);
				previewBorder.AllowDrop = true;
				// Registering the border here is what lets findRecieveViewBorder map a metadata
				// event back to it.
				m_previewBorders.Add(previewBorder);

				//headset Icon

				ReceiveView commsReciveView = new ReceiveView();
				commsReciveView.ReceiverName = _thisPcName + "MeldeFenComms_Main";
				// The comms receiver starts at volume 1 instead of following the slider.
				setNdiReceiveViewerVolume(commsReciveView, 1);

				commsReciveView.Margin = new Thickness(0, 3, 0, 3);
				var grpName = Helper.GetCommsSource(meldeFenCommsSource);
				// Unlike the preview, the comms receiver is always connected, whether or not a
				// studio source exists.
				commsReciveView.ConnectedSource = new Source(meldeFenCommsSource, null);
				commsReciveView.IsAudioEnabled = false;
				bd_Comms_two.Add(commsReciveView);

				// The headset and volume icons both receive the same preview and comms receivers,
				// so they act on the same two streams.
				AudioChannel imgHeadsetMode = new AudioChannel(ndiReceiveViewer,commsReciveView);


				imgHeadsetMode.Width = 30;
				imgHeadsetMode.Height = 30;
				// The two branches differ only in which source feeds the element name.
				if (meldeFenSource != "null")
				{
					imgHeadsetMode.Name = "imgHeadset_" + TelroVio.Helper.GetHostName(meldeFenSource).Replace("-", "_");
					imgHeadsetMode.Source = Resource_Icon_Headset_White;
					imgHeadsetMode.MouseDown += new MouseButtonEventHandler(HeadsetImage_Mouse);
				}
				else
				{
					imgHeadsetMode.Name = "imgHeadset_" + TelroVio.Helper.GetHostName(meldeFenCommsSource).Replace("-", "_");
					imgHeadsetMode.Source = Resource_Icon_Headset_White;
					imgHeadsetMode.MouseDown += new MouseButtonEventHandler(HeadsetImage_Mouse);
				}

				VolumeImage imgVolumeMute = new VolumeImage(ndiReceiveViewer, commsReciveView);

				imgVolumeMute.Width = 30;
				imgVolumeMute.Height = 30;

				if (meldeFenSource != "null")
				{
					imgVolumeMute.Name = "imgVolumeMute_" + TelroVio.Helper.GetHostName(meldeFenSource).Replace("-", "_");
					imgVolumeMute.Source = Resource_Icon_Volume_Green;
					imgVolumeMute.MouseDown += new MouseButtonEventHandler(VolumeImage_Mouse);
				}
				else
				{
					imgVolumeMute.Name = "imgVolumeMute_" + TelroVio.Helper.GetHostName(meldeFenCommsSource).Replace("-", "_");
					imgVolumeMute.Source = Resource_Icon_Volume_Green;
					imgVolumeMute.MouseDown += new MouseButtonEventHandler(VolumeImage_Mouse);
				}


				//Settings Icon

				SettingsImage settingsImage = new SettingsImage();


				if (meldeFenSource != "null")
				{
					settingsImage.SourceName = meldeFenSource;
					settingsImage.Width = 30;
					settingsImage.Height = 30;
					settingsImage.Name = "imgSettings_" + TelroVio.Helper.GetHostName(meldeFenSource).Replace("-", "_");
					settingsImage.Source = Resource_Icon_Settings_White;
					settingsImage.MouseDown += new MouseButtonEventHandler(SettingsImage_MouseDown);
				}
				else
				{
					settingsImage.SourceName = meldeFenCommsSource;
					settingsImage.Width = 30;
					settingsImage.Height = 30;
					settingsImage.Name = "imgSettings_" + TelroVio.Helper.GetHostName(meldeFenCommsSource).Replace("-", "_");
					settingsImage.Source = Resource_Icon_Settings_White;
					settingsImage.MouseDown += new MouseButtonEventHandler(SettingsImage_MouseDown);
				}


				// Placement comes from these attached properties, not from the order children are
				// added. The settings icon asks for column 4, and Grid clamps an index past the
				// end to the last of the four columns.
				Grid.SetRow(imgGroupingMode, 0);
				Grid.SetColumn(imgGroupingMode, 0);

				Grid.SetRow(imgHeadsetMode, 0);
				Grid.SetColumn(imgHeadsetMode, 1);

				Grid.SetRow(imgVolumeMute, 0);
				Grid.SetColumn(imgVolumeMute, 2);

				Grid.SetRow(settingsImage, 0);
				Grid.SetColumn(settingsImage, 4);

				// HeadsetImage_MouseDown relies on the headset and volume icons sharing this grid,
				// since it finds the VolumeImage by type next to the clicked AudioChannel.
				grdIconGrid.Children.Add(imgHeadsetMode);
				grdIconGrid.Children.Add(imgGroupingMode);
				grdIconGrid.Children.Add(imgVolumeMute);
				grdIconGrid.Children.Add(settingsImage);

				//Viewer Grid
				var viewerGrid = new Grid();
				// The preview goes in the 120-high first row, the icon grid in the 40-high second
				// row, and the slider in the second column across both rows.
				viewerGrid.Height = 167;
				viewerGrid.Width = 264;

				var viewerColumn1 = new ColumnDefinition();
				viewerColumn1.Width = new GridLength(260);
				var viewerColumn2 = new ColumnDefinition();
				viewerColumn2.Width = new GridLength(30);
				var viewerColumn3 = new ColumnDefinition();

				var viewerRow1 = new RowDefinition();
				viewerRow1.Height = new GridLength(120);
				var viewerRow2 = new RowDefinition();
				viewerRow2.Height = new GridLength(40);


				viewerGrid.ColumnDefinitions.Add(viewerColumn1);
				viewerGrid.ColumnDefinitions.Add(viewerColumn2);
				viewerGrid.RowDefinitions.Add(viewerRow1);
				viewerGrid.RowDefinitions.Add(viewerRow2);

				Grid.SetRow(previewBorder, 0);
				Grid.SetColumn(previewBorder, 0);

				Grid.SetRow(grdIconGrid, 1);
				Grid.SetColumn(grdIconGrid, 0);

				Grid.SetColumn(panelVolumeSlider, 1);
				Grid.SetRowSpan(panelVolumeSlider, 2);

				viewerGrid.Children.Add(previewBorder);
				viewerGrid.Children.Add(grdIconGrid);
				viewerGrid.Children.Add(panelVolumeSlider);

				//Add grid to the stackpanel
				ViewerPanel itemStackPanelGroupTwo = new ViewerPanel();
				//Padding around each stackPanel 0,Top,Right,0
				itemStackPanelGroupTwo.Margin = new Thickness(0, 10, 10, 0);
				itemStackPanelGroupTwo.Children.Add(txtSourceName);
				itemStackPanelGroupTwo.Children.Add(viewerGrid);

				//milliseconds wait between thumbnail capture after an item has been moved
				itemStackPanelGroupTwo.MilliSecondsToWait = 1000;


				// The Grp_Two entry keeps the comms source name, the panel, both receivers and the
				// group together.
				grp_Two.Add(new Grp_Two(meldeFenCommsSource, itemStackPanelGroupTwo, commsReciveView, ndiReceiveViewer, grp));

				return itemStackPanelGroupTwo;
			}



			//check that the message is valid, relates to this receive viewer, gets the
			//type and then does something with this information
			private void findRecieveViewBorder(ReceiveView receiveView, string metaData)
			{
				// The scan covers every registered border and compares each border's Child to the
				// sender by reference. Every match is decoded.
				foreach (ReceiveViewBorder iter in this.m_previewBorders)
				{
				    ReceiveView receiveViewIter = iter.Child as ReceiveView;
				    if (receiveViewIter == receiveView)
				    {
					    XmlDecode(iter, metaData, iter.Source);
				    }
				}
			}

			/// <summary>
			/// Senders that are not a ReceiveView are ignored.
			/// </summary>
			private void NdiReceiveViewer_MetaDataChanged(object sender, ReceiveView.MetaDataChangedEventArgs e)
			{
				ReceiveView receiveView = sender as ReceiveView;
				if (receiveView != null)
				{
				    findRecieveViewBorder(receiveView, e.MetaData);
				}
			}

			//check that the xml is valid, relates to this receive viewer, gets the
			//type and then does something with this information
			private void XmlDecode(ReceiveViewBorder previewBorder, string xml, string name)
			{
				string source = name;
				try
				{
				    // The metadata is completed by appending "/>" before parsing. For example,
				    // <ndi_tally_echo on_program="true" on_preview="false" becomes a self-closing
				    // element. Text that is already closed becomes invalid and ends in the empty
				    // catch.
				    XmlDocument doc = new XmlDocument();
				    //We have to fix the XML, we need a 'root' node
				    doc.LoadXml(xml + "/>");
				    if (doc.HasChildNodes)
				    {
					    XmlNode root = doc.FirstChild;
					    // Only ndi_tally_echo elements with exactly two attributes are acted on.
					    // If those two are not on_program and on_preview, GetNamedItem returns
					    // null and reading .Value throws into the catch, so the border is left
					    // unchanged.
					    if (root.Name == "ndi_tally_echo")
					    {
						    if (root.Attributes.Count == 2)
						    {
							    XmlAttribute pgm_attr = (XmlAttribute)root.Attributes.GetNamedItem("on_program");
							    XmlAttribute prev_attr = (XmlAttribute)root.Attributes.GetNamedItem("on_preview");

							    bool pgm = TelroVio.Helper.convertFromBooleanString(pgm_attr.Value);
							    bool prev = TelroVio.Helper.convertFromBooleanString(prev_attr.Value);

							    // The border is repainted only when either flag differs from the
							    // one stored on it, so repeated identical messages cause no UI
							    // work. For example, stored (false, false) plus on_program="true"
							    // stores (true, false) and turns the border red.
							    if ((TelroVio.Helper.convertFromBooleanString(pgm_attr.Value) != previewBorder.TallyOnProgram)
								    || ((TelroVio.Helper.convertFromBooleanString(prev_attr.Value) != previewBorder.TallyOnPreview)))
							    {
								    previewBorder.TallyOnProgram = TelroVio.Helper.convertFromBooleanString(pgm_attr.Value);
								    previewBorder.TallyOnPreview = TelroVio.Helper.convertFromBooleanString(prev_attr.Value);

								    SetTallyBorder(previewBorder);
							    }
						    }
					    }
				    }
				}
				catch (Exception)
				{
				    //ok not to worry, if the data is invalid
				}
			}

			//We use a delegate to set the tally boarder colour, as we have to do it on the
			//'Main Window' thread, as you can't set it from a worker thread.
			private delegate void SetTallyBorder_delegate(ReceiveViewBorder previewBorder);//class level

			/// <summary>
			/// Dispatcher.Invoke is synchronous, so the metadata handler waits until the UI thread
			/// has applied the colours. On the UI thread itself the delegate runs directly.
			/// </summary>
			private void SetTallyBorder(ReceiveViewBorder previewBorder)
			{
				SetTallyBorder_delegate del = new SetTallyBorder_delegate(SetTallyBorderFromMainWindowThread);
				Application.Current.Dispatcher.Invoke(del, previewBorder);
			}

			private void SetTallyBorderFromMainWindowThread(ReceiveViewBorder previewBorder)
			{
				// Program takes priority: with both flags true the border is red. Tally states use
				// thickness 3, against 2 at rest.
				if (previewBorder.TallyOnProgram)
				{				    
					previewBorder.BorderThickness = new Thickness(3);
					previewBorder.BorderBrush = new SolidColorBrush(Colors.Red);
				}
				else if (previewBorder.TallyOnPreview)
				{
					previewBorder.BorderThickness = new Thickness(3);
					previewBorder.BorderBrush = new SolidColorBrush(Colors.Green);
				}
				else
				{
					// This branch restores exactly the resting look set when the tile was built,
					// including background and corner radius.
					var color = (Color)ColorConverter.ConvertFromString("#505050");
					previewBorder.CornerRadius = new CornerRadius(2);
					previewBorder.BorderBrush = new SolidColorBrush(color);
					previewBorder.Background = new SolidColorBrush(Colors.Black);
					previewBorder.BorderThickness = new Thickness(2);		    
				}
			}
        #endregion

        /// <summary>
        /// Handles clicks on an AudioChannel icon inside a tile under GroupOneStackPanel. The icon
        /// must sit in that tree, because both lookups below dereference their result without a
        /// null check.
        /// </summary>
        private void HeadsetImage_MouseDown(object sender, MouseButtonEventArgs e)
        {
		    var image = sender as AudioChannel;
            if (image != null)
            {
                //feetch the source image
                var matchSource = image.Source;

                // Only direct children of GroupOneStackPanel that are StackPanels are searched.
                var stackPnlList = this.GroupOneStackPanel.Children
                            .OfType<UIElement>()
                            .Where(element => element is StackPanel)
                            .Select(element => element as StackPanel)
                            .ToList();

                //find the image that was clicked stackpanel>subgrid>subgrid>image
                var imgBtnGrd = stackPnlList
                                .SelectMany(panel => panel.Children.Cast<UIElement>(), (panel, child) => new { panel, child })
                                .Where(i => i.child is Grid)
                                .SelectMany(s => (s.child as Grid).Children.Cast<UIElement>(), (x, subChild) => new { x, subChild })
                                .Where(ix => ix.subChild is Grid)
                                .SelectMany(iw => (iw.subChild as Grid).Children.Cast<UIElement>(), (iy, img) => new { iy, img })
                                .Where(iz => iz.img is AudioChannel && iz.img == image)
                                .Select(iz => iz.iy.subChild as Grid)
                                .FirstOrDefault();

                // The first VolumeImage in that same icon row is the one kept in step with the
                // headset.
                VolumeImage volumeImage = imgBtnGrd.Children
                                .Cast<UIElement>()
                                .Where(ue => ue is VolumeImage)
                                .Select(ue => ue as VolumeImage)
                                .FirstOrDefault();


                //feetch the image preview and comms slider grid
                var _SliderGrd = stackPnlList
                                .SelectMany(panel => panel.Children.Cast<UIElement>(), (panel, panelItem) => new { panel, panelItem })
                                .Where(ja => ja.panelItem is Grid)
                                .SelectMany(jb => (jb.panelItem as Grid).Children.Cast<UIElement>(), (jc, imgGrid) => new { jc, imgGrid })
                                .Where(jd => jd.imgGrid is Grid && jd.imgGrid == imgBtnGrd)
                                .Select(je => je.jc.panelItem as Grid)
                                .FirstOrDefault();

                //find the volume slider from the grid stackpanel>sub grid>imgGridPreview>volumeSlider
                Slider volumeSlider = _SliderGrd.Children
                    .Cast<UIElement>()
                    .Where(ue => ue is Slider)
                    .Select(ue => ue as Slider)
                    .FirstOrDefault();

                //check the icon source and toggle eg. White -> Green and vice versa
	            if (matchSource == Resource_Icon_Headset_White)
                {
		            // The current state is read from the icon by reference comparison with the
		            // white resource. White means studio audio is active, so a click switches to
		            // comms and turns green; any other source switches back.
		            image.Source = Resource_Icon_Headset_Green;
		            image.audioToMeldeFenComms();
                }
            	else
            	{
    	                image.Source = Resource_Icon_Headset_White;
            		image.audioToMeldeFenAudio();
            	}

                // The volume icon follows the AudioChannel's own report of whether comms is
                // selected, not the icon colour.
                bool commsOn = image.IsCommsSelected();
                volumeImage.Switch(commsOn);

		        //Reset the volume
		        NewTek.NDI.WPF.ReceiveView selectedAudio = image.GetSelectedAudio();
		        // Whichever receiver GetSelectedAudio returns is reset to volume 1; a null result
		        // leaves the volumes untouched.
		        if (selectedAudio != null) {setNdiReceiveViewerVolume(selectedAudio,1); }
            }
        }
        #endregion
    }
}
