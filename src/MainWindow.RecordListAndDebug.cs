/*
 * Backs the record-list tab and a hidden debug toggle for the main window. Refresh_DataGrid loads
 * every readable .bin record from the data folder into Examinees, newest ID first, and clears the
 * pending-delete list. The row checkboxes add and remove file paths in ExamineesToDelete, which
 * drives the delete button and is consumed by Deletebtn_Click before a reload. Typing the key
 * sequence D, E, B, U, G, 6, 2, 3, 7 flips enabledebug, whose setter shows a small modal notice.
 * Helpers export a visual as PNG, save the browser report as a file, filter numeric input and
 * toggle the ID column sort.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Net.NetworkInformation;
using System.Management;
using WPFCustomMessageBox;
using System.Windows.Input;
using System.Windows.Media;
using System.Linq;
using System.Text.RegularExpressions;

namespace StanfordBinet
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Rebuilds the examinee list from disk, but only while the fourth tab (index 3) is
        /// selected; on any other tab it does nothing.
        /// </summary>
        private void Refresh_DataGrid()
        {
            if (MainTabControl.SelectedIndex == 3)
            {
                // A fresh list drops every pending deletion, because the reload recreates the rows
                // and their checkboxes start unchecked.
                ExamineesToDelete = new List<string>();
                string dataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\StanfordBinet Data\";
                try
                {
                    // If the data folder does not exist, this throws and the outer catch leaves
                    // the grid showing whatever it had before.
                    IEnumerable<string> FilesList = Directory.EnumerateFiles(dataFolder, "*", SearchOption.AllDirectories).Select(Path.GetFileName);
                    Examinees = new ObservableCollection<Examinee>();
                    foreach (string file in FilesList)
                    {
                        if (file.Contains(".bin"))
                        {
                            try
                            {
                                // The part of the name before ".bin" must be an integer, so
                                // "12.bin" loads record 12 from the folder root. A name like
                                // "a.bin" fails to convert, and the empty catch skips that file.
                                int recordId = Convert.ToInt32(file.Split(new string[] { @".bin" }, StringSplitOptions.None)[0]);
                                Examinees.Add(BinarySerialization.ReadFromBinaryFile<Examinee>(dataFolder + recordId + @".bin"));
                            }
                            catch { }
                        }
                    }
                    // Sorting by numeric ID, not by the string, places 10 above 9. The "D" tag
                    // records this descending order so the first header click on column 0 switches
                    // to ascending.
                    Examinees = new ObservableCollection<Examinee>(Examinees.OrderByDescending(item => Convert.ToInt32(item.Examinee_ID)));
                    Examinees_DataGrid.ItemsSource = Examinees;
                    Examinees_DataGrid.Tag = "D";
                    Examinees_DataGrid.UpdateLayout();
                    // Nothing is checked after a reload, so deleting starts disabled.
                    deletebtn.IsEnabled = false;
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Each flag can only be set when the previous key's flag is already set, so only the full
        /// ordered sequence turns all nine on. Any other key, including modifiers such as Shift,
        /// clears every flag. D sets its flag without clearing the others.
        /// </summary>
        private void Mainwindow_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.D)
            {
                D = true;
            }
            else if (e.Key == Key.E)
            {
                if (D == true)
                {
                    E = true;
                }
                else
                    D = E = B = U = G = six = two = three = seven = false;
            }
            else if (e.Key == Key.B)
            {
                if (E == true)
                {
                    B = true;
                }
                else
                    D = E = B = U = G = six = two = three = seven = false;
            }
            else if (e.Key == Key.U)
            {
                if (B == true)
                {
                    U = true;
                }
                else
                    D = E = B = U = G = six = two = three = seven = false;
            }
            else if (e.Key == Key.G)
            {
                if (U == true)
                {
                    G = true;
                }
                else
                    D = E = B = U = G = six = two = three = seven = false;
            }
            else if (e.Key == Key.D6 || e.Key == Key.NumPad6)
            {
                if (G == true)
                {
                    six = true;
                }
                else
                    D = E = B = U = G = six = two = three = seven = false;
            }
            else if (e.Key == Key.D2 || e.Key == Key.NumPad2)
            {
                if (six == true)
                {
                    two = true;
                }
                else
                    D = E = B = U = G = six = two = three = seven = false;
            }
            else if (e.Key == Key.D3 || e.Key == Key.NumPad3)
            {
                if (two == true)
                {
                    three = true;
                }
                else
                    D = E = B = U = G = six = two = three = seven = false;
            }
            else if (e.Key == Key.D7 || e.Key == Key.NumPad7)
            {
                if (three == true)
                {
                    seven = true;
                }
                else
                    D = E = B = U = G = six = two = three = seven = false;

                // All flags are cleared before the toggle so the next sequence starts fresh, and
                // each complete sequence flips debugging on or off.
                if (D == true && E == true && B == true && U == true && G == true && six == true && two == true && three == true && seven == true)
                {
                    D = E = B = U = G = six = two = three = seven = false;
                    enabledebug = !enabledebug;
                }
            }
            else
                D = E = B = U = G = six = two = three = seven = false;
        }

        public bool enabledebug
        {
            get { return DEBUG; }
            // Every assignment, even of the same value, shows a modal notice. The caller's key
            // handling pauses until the OK button closes the window.
            set
            {
                DEBUG = value;

                // A borderless, fixed-size window is used, so the OK button is the way to close
                // it.
                Window win = new Window
                {
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    Width = 250,
                    Height = 300,
                    WindowStyle = WindowStyle.None,
                    ShowInTaskbar = false,
                    Icon = null,
                    ResizeMode = ResizeMode.NoResize
                };
                // Custom_Loaded expects the StackPanel's third child to be the OK button, so the
                // child order below must stay lnk, lb, btn.
                win.Loaded += Custom_Loaded;


                Label lb = new Label
                {
                    
                };

                Image img = new Image
                {
                    Source = doGetImageSourceFromResource("StanfordBinet", "drabelix")
                };

                Button lnk = new Button
                {
                    Content = img
                };

                Button btn = new Button
                {
                    Content = "OK",
                    Name = "btn1"
                };

                // The image button changes the cursor to a hand while the pointer is over it and
                // opens a web page in the default browser when clicked.
                lnk.Click += Link_Click; lnk.MouseEnter += Link_MouseEnter; lnk.MouseLeave += Link_MouseLeave;
                btn.Click += Btn1_Click;

                StackPanel st = new StackPanel
                {
                    Children = { lnk, lb, btn }
                };

                lb.HorizontalAlignment = lnk.HorizontalAlignment = btn.HorizontalAlignment = HorizontalAlignment.Center;

                win.Content = st;

                // Both branches show the dialog; only the label text reflects the new state.
                if (DEBUG)
                {
                    lb.Content = "Debugging enabled!";
                    win.ShowDialog();
                }
                else
                {
                    lb.Content = "Debugging disabled!";
                    win.ShowDialog();
                }

            }
        }

        

        /// <summary>
        /// Puts keyboard focus on the OK button so Enter or Space closes the notice right away.
        /// </summary>
        private void Custom_Loaded(object sender, RoutedEventArgs e)
        {
            ((((sender as Window).Content as StackPanel).Children[2]) as Button).Focus();
        }

        static internal ImageSource doGetImageSourceFromResource(string psAssemblyName, string psResourceName)
        {
            // Loads the image from a pack URI into the application's compiled resources.
            return System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/StanfordBinet;component/Resources/drabelix.jpg", UriKind.RelativeOrAbsolute));


        }

        /// <summary>
        /// Walks from the button to the StackPanel to the hosting Window, matching the layout built
        /// in the enabledebug setter.
        /// </summary>
        private void Btn1_Click(object sender, RoutedEventArgs e)
        {
            ((((sender as Button).Parent as StackPanel).Parent) as Window).Close();
        }

        private void Link_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as Button).Cursor = Cursors.Arrow;
        }

        private void Link_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Button).Cursor = Cursors.Hand;
        }

        private void Link_Click(object sender, RoutedEventArgs e)
        {
            // Passing a web address to Process.Start opens it with the system's default handler.
            System.Diagnostics.Process.Start(@"https://www.drabelix.example/");
        }

        /// <summary>
        /// Closes the splash window once the main window has finished loading.
        /// </summary>
        private void Mainwindow_Loaded(object sender, RoutedEventArgs e)
        {
            splashWindow.Close();
        }

        /// <summary>
        /// The checkbox Tag holds the record ID, so the path built here matches the one
        /// Refresh_DataGrid read from, for example "...\StanfordBinet Data\12.bin".
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            string dataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\StanfordBinet Data\";
            CheckBox checkBox = sender as CheckBox;
            ExamineesToDelete.Add(dataFolder + checkBox.Tag.ToString() + ".bin");
            deletebtn.IsEnabled = true;
            Delete_Check();
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            string dataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\StanfordBinet Data\";
            CheckBox checkBox = sender as CheckBox;
            // List.Remove takes out only the first matching path, and nothing happens if the path
            // is absent.
            ExamineesToDelete.Remove(dataFolder + checkBox.Tag.ToString() + ".bin");
            Delete_Check();
        }

        /// <summary>
        /// Keeps the delete button enabled exactly while at least one record path is pending.
        /// </summary>
        private void Delete_Check()
        {
            if (ExamineesToDelete.Count > 0)
            {
                deletebtn.IsEnabled = true;
            }
            else
            {
                deletebtn.IsEnabled = false;
            }
        }

        private void Deletebtn_Click(object sender, RoutedEventArgs e)
        {
            // Deletes only after the user answers Yes to the confirmation prompt.
            if (MessageBox.Show("هل أنت متأكد من حذف هذه السجلات؟", "تنبيه", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                foreach (string file in ExamineesToDelete)
                {
                    File.Delete(file);
                }
                // The reload clears ExamineesToDelete and disables the button, but only when the
                // record tab is selected.
                Refresh_DataGrid();
            }
        }

        /// <summary>
        /// save a canvas or other visual as a png file
        /// </summary>
        /// <param name="source">The visual that contains the image</param>
        /// <param name="destination">The path to save the png file</param>
        /// <param name="zoom">used to set the quality of the saved image. 1=standard quality, 2=high quality, 3/4/5=ultra high quality</param>
        private void SnapShotPNG(UIElement source, string destination, int zoom)
        {
            try
            {
                // RenderSize is the element's laid-out size, so an element that has not been laid
                // out yet produces an empty image.
                double actualHeight = source.RenderSize.Height;
                double actualWidth = source.RenderSize.Width;

                // For a 400 by 300 element with zoom 2, the bitmap is 800 by 600 pixels at 96 DPI.
                double renderHeight = actualHeight * zoom;

                System.Windows.Media.Imaging.RenderTargetBitmap renderTarget = new System.Windows.Media.Imaging.RenderTargetBitmap((int)(actualWidth * zoom), (int)renderHeight, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
                System.Windows.Media.VisualBrush sourceBrush = new System.Windows.Media.VisualBrush(source);

                System.Windows.Media.DrawingVisual drawingVisual = new System.Windows.Media.DrawingVisual();
                System.Windows.Media.DrawingContext drawingContext = drawingVisual.RenderOpen();

                // Disposing the drawing context commits the drawing, so it must close before
                // renderTarget.Render reads the visual.
                using (drawingContext)
                {
                    // The scale makes the rectangle, sized in the element's own units, fill the
                    // enlarged bitmap.
                    drawingContext.PushTransform(new System.Windows.Media.ScaleTransform(zoom, zoom));
                    drawingContext.DrawRectangle(sourceBrush, null, new Rect(new System.Windows.Point(0, 0), new System.Windows.Point(actualWidth, actualHeight)));
                }
                renderTarget.Render(drawingVisual);

                System.Windows.Media.Imaging.PngBitmapEncoder encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
                encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(renderTarget));
                // FileMode.Create overwrites any existing file at the destination. Any failure in
                // this method is swallowed, so the caller is not told that saving failed.
                using (System.IO.FileStream stream = new System.IO.FileStream(destination, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    encoder.Save(stream);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Blocks any typed text containing a non-digit. "12" gets through, while "1a" is marked
        /// handled and not inserted.
        /// </summary>
        private void TextBox_PreviewTextInput3(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+");

            e.Handled = regex.IsMatch(e.Text);
        }

        private void Save_Report(object sender, RoutedEventArgs e)
        {
            try
            {
                // The WebBrowser document is accessed through dynamic, so member names are
                // resolved at run time and any failure ends up in the catch, which says so.
                dynamic doc = MyBrowser.Document;
                // Only the inner HTML of the document element is taken, so the saved file is HTML
                // markup under a .doc extension.
                string reportHtml = doc.documentElement.InnerHtml;
                Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();

                saveFileDialog.Filter = "Word File (*.doc)|*.doc";


                if (saveFileDialog.ShowDialog() == true)
                {
                    File.WriteAllText(saveFileDialog.FileName, reportHtml);
                    // Starting the saved path opens it with whatever program the system associates
                    // with .doc files.
                    if (MessageBox.Show("تم حفظ التقرير بنجاح هل ترغب في فتح الملف؟", "", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        System.Diagnostics.Process.Start(saveFileDialog.FileName);
                    }
                }
            }
            catch (Exception) { MessageBox.Show("!خطأ في حفظ التقرير"); }
        }


        /// <summary>
        /// Only the first column gets custom handling; other columns keep the DataGrid's default
        /// sort.
        /// </summary>
        private void Examinees_DataGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            if (e.Column.DisplayIndex == 0)
            {
                // A null tag counts as descending, so the first click sorts ascending. Each later
                // click alternates between ascending and descending, by numeric ID.
                if (Examinees_DataGrid.Tag == null || Examinees_DataGrid.Tag.ToString() == "D")
                {
                    Examinees = new ObservableCollection<Examinee>(Examinees.OrderBy(item => Convert.ToInt32(item.Examinee_ID)));
                    Examinees_DataGrid.Tag = "A";
                }
                else
                {
                    Examinees = new ObservableCollection<Examinee>(Examinees.OrderByDescending(item => Convert.ToInt32(item.Examinee_ID)));
                    Examinees_DataGrid.Tag = "D";
                }
                Examinees_DataGrid.ItemsSource = Examinees;
                // Marking the event handled stops the DataGrid from also applying its own sort to
                // the new collection.
                e.Handled = true;
            }
        }
    }
}
