/*
 * Shows a small window, owned by the main window, that plays the radar GIF from the TelroVio
 * assembly once. A worker thread steps through the decoded frames, hands each to the UI thread
 * through Dispatcher.Invoke to set the image, and waits 100 ms between frames; 20 frames take
 * about two seconds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Threading;

namespace FindSources
{
    /// <summary>
    /// Loading.xaml Interaction Logic
    /// </summary>
    public partial class Loading : Window
    {
        private MainWindow m_mainWindow;

        public Loading(MainWindow mainWindow)
        {
            InitializeComponent();
            m_mainWindow = mainWindow;
            // Owner keeps this window above the main window and closes it along with it.
            Owner = m_mainWindow; 
            

            Uri u = new Uri(@"pack://application:,,,/TelroVio;component/Resources/BD_radar.gif");
            BitmapDecoder gifFrameDecoder = new GifBitmapDecoder(u, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);


            int frameCount = gifFrameDecoder.Frames.Count;

     
                bool shouldKeepAnimating = true;
              

              Thread anim_thread = new Thread(() =>
              {
                  while (shouldKeepAnimating)
                  {
                      for (int b = 0; b < frameCount; b++)
                      {

                          // Invoke blocks until the UI thread has run the lambda, so b is read
                          // before the loop advances it, and the frames decoded on the UI thread
                          // are read there.
                          this.Dispatcher.Invoke(new Action(() =>
                          {
                              BitmapSource frame = gifFrameDecoder.Frames[b];
                              this.image.Source = frame;
                              
                          }));
                          Thread.Sleep(100);
                         
                      }
                        // The count always reaches 3000 and clears the flag, so the outer while
                        // loop runs exactly once and the thread then ends.
                        for (int i = 0; i <= 3000; i++)
                        {
                            if (i == 3000)
                            {
                                shouldKeepAnimating = false;
                            }
                        }
                  }
              });
                anim_thread.Start();

         

        }



       
    }
}
