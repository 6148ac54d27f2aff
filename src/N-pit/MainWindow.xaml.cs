/*
 * Drives a WPF window for listing storage devices and running a format or firmware update on one
 * of them through a native library. Both list pages call GetStorageInfo, parse its slash-separated
 * reply in CreateList into DriveInfoArray, and bind a DataTable whose rows follow that array's
 * order, so a grid row index doubles as the array index used by the execute handlers. The firmware
 * page and the firmware handler look up "Model_Version" keys in a table loaded from
 * Lib/Firmware.txt when the window is built. Each long native call runs on a worker task while the
 * UI thread advances a timed progress bar, and UpdateView flushes pending rendering so status text
 * and grid rows are present before blocking or cell lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;
using System.Threading.Tasks;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Documents;
using System.Windows.Threading;

namespace NPit
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Raw tokens from the last device reply, one row per device and one column per DeviceInfo
        /// field; rebuilt on every CreateList call, including rows that are later filtered out.
        /// </summary>
        string[,] ConnectedDeviceInfoArray;
        /// <summary>
        /// Devices accepted by CreateList, packed from index 0; only the first count returned by
        /// CreateList hold parsed data, and any remaining entries keep default values.
        /// </summary>
        private DeviceInfo[] DriveInfoArray;

        /// <summary>
        /// Maps a "Model_Version" key to the firmware version a device will have after updating; a
        /// model/version pair missing from it has no bundled update and is shown as "-".
        /// </summary>
        public static Dictionary<string, string> bundledFirmwareVersionDictionary = new Dictionary<string, string>();

        public MainWindow()
        {
            InitializeComponent();
            //同梱ファームウェアの一覧を読み込む(形式: Model_Version,更新後Version)
            foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lib", "Firmware.txt")))
            {
                // Each line is split at commas and must contain at least one, since the second
                // field is read unconditionally; a repeated key keeps the value from its last
                // line.
                bundledFirmwareVersionDictionary[line.Split(',')[0]] = line.Split(',')[1];
            }
        }

        /// <summary>
        /// Returns a pointer to an ANSI string describing attached storage, read below with
        /// PtrToStringAnsi; an "errorCode:" prefix marks failure and an empty string means nothing
        /// was found.
        /// </summary>
        [DllImport("Lib\\StorageLib.dll")]
        static extern IntPtr GetStorageInfo();

        /// <summary>
        /// Returns 0 on success; any other value is shown to the user as the error code.
        /// </summary>
        [DllImport("Lib\\StorageLib.dll")]
        static extern int FormatStorage(string TargetDevice);

        /// <summary>
        /// Takes the physical drive text and the "Model_Version" key of the target; returns 0 on
        /// success and any other value is reported as an error code.
        /// </summary>
        [DllImport("Lib\\StorageLib.dll", CharSet = CharSet.Auto)]
        static extern int UpdateFirmware(string drivenumber, string binarypass);

        public void UpdateView()
        {
            // Pushes a nested message loop and queues a Background-priority callback that ends it,
            // so every queued task of higher priority, such as layout and rendering, runs before
            // this method returns.
            DispatcherFrame frame = new DispatcherFrame();

            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(delegate (Object f)
            {
                ((DispatcherFrame)f).Continue = false;
                return null;
            }), frame);
            Dispatcher.PushFrame(frame);
        }

        //Format画面表示
        private void DisplayFormatTargetDevice(System.Object sender, RoutedEventArgs e)
        {
            // The visibility change only appears on screen because UpdateView renders it before
            // the synchronous native call below blocks the UI thread.
            SearchDeviceMsg.Visibility = Visibility.Visible;
            UpdateView();
            string getDeviceString = Marshal.PtrToStringAnsi(GetStorageInfo());
            SearchDeviceMsg.Visibility = Visibility.Hidden;
            int deviceCount = 0;
            // Everything after the "errorCode:" tag is shown as the code, and the current page is
            // left unchanged.
            if (getDeviceString.Contains("errorCode:")) //エラー処理
            {
                string errorCode = getDeviceString.Replace("errorCode:", "");
                System.Windows.MessageBox.Show(NPit.Properties.Resources.Warning_GetDevice + "\n" + NPit.Properties.Resources.ErrorCode + errorCode);
                return;
            }
            DataTable table = new DataTable();
            table.Columns.Add(NPit.Properties.Resources.DiskInfo_Disk, typeof(string));
            table.Columns.Add(NPit.Properties.Resources.DiskInfo_Volume, typeof(string));
            table.Columns.Add(NPit.Properties.Resources.DiskInfo_Model, typeof(string));
            table.Columns.Add(NPit.Properties.Resources.DiskInfo_Size, typeof(string));
            // An empty reply yields one blank placeholder row so the grid still shows its headers,
            // with the run button disabled.
            if (getDeviceString == "")
            {
                FormatRun.IsEnabled = false;
                table.Rows.Add("", "", "", "");
            }
            else
            {
                // Enabled before parsing and disabled again below if every parsed entry is
                // filtered out.
                FormatRun.IsEnabled = true;
                deviceCount = CreateList(table, getDeviceString);
                if (deviceCount == 0)
                {
                    FormatRun.IsEnabled = false;
                    table.Rows.Add("", "", "", "");
                }
                else
                {
                    // Rows are added in DriveInfoArray order, which is what lets
                    // ExecuteFormatOnClick turn a selected row index back into a device entry.
                    for (int i = 0; i < deviceCount; i++)
                    {
                        table.Rows.Add(DriveInfoArray[i].DriveLetter, DriveInfoArray[i].DriveName, DriveInfoArray[i].Model, DriveInfoArray[i].Size);
                    }
                }
            }

            FormatDevice.ItemsSource = table.DefaultView;
            FormatDevice.IsReadOnly = true;
            FormatDevice.CanUserAddRows = false;
            // Star widths 1:3:3:3 give the first column a tenth of the width (1 of 10 stars) and
            // the others three tenths each; the indexes follow the order the table columns were
            // added.
            FormatDevice.Columns[0].Width = new DataGridLength(1, DataGridLengthUnitType.Star);
            FormatDevice.Columns[1].Width = new DataGridLength(3, DataGridLengthUnitType.Star);
            FormatDevice.Columns[2].Width = new DataGridLength(3, DataGridLengthUnitType.Star);
            FormatDevice.Columns[3].Width = new DataGridLength(3, DataGridLengthUnitType.Star);

            // Selecting the first row gives the format button a target without further user input.
            FormatDevice.SelectedIndex = 0;
            FormatDevice.Visibility = Visibility.Visible;
            FormatRun.Visibility = Visibility.Visible;
            FwRun.Visibility = Visibility.Hidden;
            FwDevice.Visibility = Visibility.Hidden;
            Back.Visibility = Visibility.Visible;
            BG_Design.Visibility = Visibility.Hidden;
            BG_Logo.Visibility = Visibility.Hidden;
            Format.Visibility = Visibility.Hidden;
            FwUpdate.Visibility = Visibility.Hidden;
            Info.Visibility = Visibility.Hidden;
            FormatListUpdate.Visibility = Visibility.Visible;
            FwUpdateListUpdate.Visibility = Visibility.Hidden;
            InfoTextBox.Visibility = Visibility.Hidden;
            // Second flush so the newly shown page is drawn before the handler returns.
            UpdateView();
        }

        //FWアップデート画面表示
        private void DisplayFwUpdateTargetDevice(System.Object sender, RoutedEventArgs e)
        {
            SearchDeviceMsg.Visibility = Visibility.Visible;
            UpdateView();
            string getDeviceString = Marshal.PtrToStringAnsi(GetStorageInfo());
            SearchDeviceMsg.Visibility = Visibility.Hidden;
            int deviceCount = 0;
            // Same reply handling as the format page; only the two version columns and the update
            // lookup differ.
            if (getDeviceString.Contains("errorCode:")) //エラー処理
            {
                string errorCode = getDeviceString.Replace("errorCode:", "");
                System.Windows.MessageBox.Show(NPit.Properties.Resources.Warning_GetDevice + "\n" + NPit.Properties.Resources.ErrorCode + errorCode);
                return;
            }
            DataTable table = new DataTable();
            table.Columns.Add(NPit.Properties.Resources.DiskInfo_Disk, typeof(string));
            table.Columns.Add(NPit.Properties.Resources.DiskInfo_Volume, typeof(string));
            table.Columns.Add(NPit.Properties.Resources.DiskInfo_Model, typeof(string));
            table.Columns.Add(NPit.Properties.Resources.DiskInfo_Size, typeof(string));
            table.Columns.Add(NPit.Properties.Resources.DiskInfo_CurrentVersion, typeof(string));
            table.Columns.Add(NPit.Properties.Resources.DiskInfo_UpdatedVersion, typeof(string));
            if (getDeviceString == "")
            {
                FwRun.IsEnabled = false;
                table.Rows.Add("", "", "", "", "", "");
            }
            else
            {
                deviceCount = CreateList(table, getDeviceString);
                if (deviceCount == 0)
                {
                    FwRun.IsEnabled = false;
                    table.Rows.Add("", "", "", "", "", "");
                }
                else
                {
                    FwRun.IsEnabled = true;
                    for (int i = 0; i < deviceCount; i++)
                    {
                        // The key is the model and current version joined by "_", the same format
                        // used as the first field of each Firmware.txt line.
                        if (bundledFirmwareVersionDictionary.ContainsKey(DriveInfoArray[i].Model + "_" + DriveInfoArray[i].Version))
                        {
                            table.Rows.Add(DriveInfoArray[i].DriveLetter, DriveInfoArray[i].DriveName, DriveInfoArray[i].Model, DriveInfoArray[i].Size, DriveInfoArray[i].Version, bundledFirmwareVersionDictionary[DriveInfoArray[i].Model + "_" + DriveInfoArray[i].Version]);
                        }
                        else
                        {
                            // "-" marks a device with no bundled update; ExecuteFwUpdateOnClick
                            // refuses such rows with a warning.
                            table.Rows.Add(DriveInfoArray[i].DriveLetter, DriveInfoArray[i].DriveName, DriveInfoArray[i].Model, DriveInfoArray[i].Size, DriveInfoArray[i].Version, "-");
                        }
                    }
                }
            }

            FwDevice.ItemsSource = table.DefaultView;
            FwDevice.IsReadOnly = true;
            FwDevice.CanUserAddRows = false;
            FwDevice.Columns[0].Width = new DataGridLength(1, DataGridLengthUnitType.Star);
            FwDevice.Columns[1].Width = new DataGridLength(4, DataGridLengthUnitType.Star);
            FwDevice.Columns[2].Width = new DataGridLength(4, DataGridLengthUnitType.Star);
            FwDevice.Columns[3].Width = new DataGridLength(2, DataGridLengthUnitType.Star);
            FwDevice.Columns[4].Width = new DataGridLength(4, DataGridLengthUnitType.Star);
            FwDevice.Columns[5].Width = new DataGridLength(4, DataGridLengthUnitType.Star);

            FwDevice.SelectedIndex = 0;
            FwDevice.Visibility = Visibility.Visible;
            FormatRun.Visibility = Visibility.Hidden;
            FwRun.Visibility = Visibility.Visible;
            FormatDevice.Visibility = Visibility.Hidden;
            Back.Visibility = Visibility.Visible;
            BG_Design.Visibility = Visibility.Hidden;
            BG_Logo.Visibility = Visibility.Hidden;
            Format.Visibility = Visibility.Hidden;
            FwUpdate.Visibility = Visibility.Hidden;
            Info.Visibility = Visibility.Hidden;
            FormatListUpdate.Visibility = Visibility.Hidden;
            FwUpdateListUpdate.Visibility = Visibility.Visible;
            InfoTextBox.Visibility = Visibility.Hidden;
            // Rows must be realized as visual containers before GetCell can reach them, so the
            // layout is flushed first.
            UpdateView();
            if (getDeviceString != "")
            {
                for (int i = 0; i < deviceCount; i++)
                {
                    try
                    {
                        if (bundledFirmwareVersionDictionary.ContainsKey(DriveInfoArray[i].Model + "_" + DriveInfoArray[i].Version))
                        {
                            // Column 4 is the current-version column; it is coloured red for every
                            // device that has an update available.
                            DataGridCell cell = GetCell(i, 4);
                            if (cell != null)
                            {
                                TextBlock textBlock = cell.Content as TextBlock;
                                if (textBlock != null)
                                {
                                    textBlock.Foreground = Brushes.Red;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure while reaching a cell only leaves that row uncoloured; the
                        // page stays usable.
                        ;
                    }
                }
            }
        }

        //Formatボタンクリック時の動作
        private async void ExecuteFormatOnClick(object sender, RoutedEventArgs e)
        {
            // The first selected cell's item is mapped back to its row container, and the row
            // index selects the matching DriveInfoArray entry.
            DataGridCellInfo cellInfo = FormatDevice.SelectedCells.FirstOrDefault();
            DataGridRow row = (DataGridRow)FormatDevice.ItemContainerGenerator.ContainerFromItem(cellInfo.Item);
            int rowIndex = row.GetIndex();
            if (MessageBoxResult.Yes == System.Windows.MessageBox.Show(NPit.Properties.Resources.Warning_Format + "\n\n" + NPit.Properties.Resources.DiskInfo_Model + ":" + DriveInfoArray[rowIndex].Model + "\n"
                + NPit.Properties.Resources.DiskInfo_Size + ":" + DriveInfoArray[rowIndex].Size + "\n"
                + NPit.Properties.Resources.DiskInfo_Volume + ":" + DriveInfoArray[rowIndex].DriveName, "", MessageBoxButton.YesNo))
            {
                // Second confirmation defaults to No, so pressing Enter cancels; the format
                // proceeds only when both dialogs return Yes and a row is still selected.
                if (MessageBoxResult.Yes == System.Windows.MessageBox.Show(NPit.Properties.Resources.ReWarning_Format + "\n\n" + NPit.Properties.Resources.DiskInfo_Model + ":" + DriveInfoArray[rowIndex].Model + "\n"
                    + NPit.Properties.Resources.DiskInfo_Size + ":" + DriveInfoArray[rowIndex].Size + "\n"
                    + NPit.Properties.Resources.DiskInfo_Volume + ":" + DriveInfoArray[rowIndex].DriveName, "", MessageBoxButton.YesNo, MessageBoxImage.None, MessageBoxResult.No) && FormatDevice.SelectedItem != null)
                {
                    // Starts at -1 so the polling loop below never treats an unfinished call as
                    // success.
                    int QuickFormatResult = -1;

                    ExecuteModel.Content = NPit.Properties.Resources.DiskInfo_Model + ":" + DriveInfoArray[rowIndex].Model;
                    ExecuteSize.Content = NPit.Properties.Resources.DiskInfo_Size + ":" + DriveInfoArray[rowIndex].Size;
                    ExecuteVolume.Content = NPit.Properties.Resources.DiskInfo_Volume + ":" + DriveInfoArray[rowIndex].DriveName;
                    ProgressBar.Value = 0;

                    ProgressbarArea.Visibility = Visibility.Visible;
                    ExecuteModel.Visibility = Visibility.Visible;
                    ExecuteSize.Visibility = Visibility.Visible;
                    ExecuteVolume.Visibility = Visibility.Visible;
                    FormatLabel.Visibility = Visibility.Visible;
                    ProgressBar.Visibility = Visibility.Visible;
                    ProgressBar.Maximum = 100.0;
                    ProgressBar.Minimum = 0;
                    // Run, refresh and back are disabled while the call is in flight, so the
                    // device list and the selected row cannot change underneath it.
                    FormatRun.IsEnabled = false;
                    FormatListUpdate.IsEnabled = false;
                    Back.IsEnabled = false;

                    var FormatTask = Task.Run(() =>
                    {
                        // Runs on a thread-pool thread, writing the captured local that the UI
                        // loop reads.
                        QuickFormatResult = FormatStorage(DriveInfoArray[rowIndex].PhysicalDrive);
                    });
                    // Polls every 100 ms and adds 1 to the bar up to 90, so the bar reaches 90
                    // after about nine seconds and waits there; the loop ends when the task
                    // completes or the result becomes 0.
                    while (!FormatTask.IsCompleted)
                    {
                        if (QuickFormatResult == 0) break;
                        if (ProgressBar.Value < 90)
                        {
                            // This loop already runs on the UI thread after each await, so Invoke
                            // executes the increment directly.
                            ProgressBar.Dispatcher.Invoke(() => ProgressBar.Value++);
                        }
                        await Task.Delay(100);
                    }

                    if (QuickFormatResult == 0)
                    {
                        ProgressBar.Value = 100;
                        System.Windows.MessageBox.Show(NPit.Properties.Resources.Complated_Format);
                        // A successful format re-reads the device list, which may change labels or
                        // drive letters in the grid.
                        DisplayFormatTargetDevice(null, null);
                    }
                    else
                    {
                        // The native result is shown as the error code; the list is not refreshed
                        // on failure.
                        System.Windows.MessageBox.Show(NPit.Properties.Resources.Failured_Format + "\n" + NPit.Properties.Resources.ErrorCode + QuickFormatResult);
                    }
                    // The progress overlay is hidden and the controls re-enabled on both the
                    // success and failure paths.
                    ProgressbarArea.Visibility = Visibility.Hidden;
                    ExecuteModel.Visibility = Visibility.Hidden;
                    ExecuteSize.Visibility = Visibility.Hidden;
                    ExecuteVolume.Visibility = Visibility.Hidden;
                    FormatLabel.Visibility = Visibility.Hidden;
                    ProgressBar.Visibility = Visibility.Hidden;
                    FormatRun.IsEnabled = true;
                    FormatListUpdate.IsEnabled = true;
                    Back.IsEnabled = true;
                }
            }
        }
        //FWUpdateボタンクリック時の動作
        private async void ExecuteFwUpdateOnClick(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no row is selected, unlike the format handler, which checks the
            // selection only at its final confirmation.
            if (FwDevice.SelectedItem != null)
            {
                DataGridCellInfo cellInfo = FwDevice.SelectedCells.FirstOrDefault();
                DataGridRow row = (DataGridRow)FwDevice.ItemContainerGenerator.ContainerFromItem(cellInfo.Item);
                int rowIndex = row.GetIndex();
                // Rows without a bundled update get only a warning and never reach the
                // confirmation dialogs.
                if (bundledFirmwareVersionDictionary.ContainsKey(DriveInfoArray[rowIndex].Model + "_" + DriveInfoArray[rowIndex].Version))
                {
                    if (MessageBoxResult.Yes == System.Windows.MessageBox.Show(NPit.Properties.Resources.Warning_FirmwareUpdate + "\n\n" + NPit.Properties.Resources.DiskInfo_Model + ":" + DriveInfoArray[rowIndex].Model + "\n"
                    + NPit.Properties.Resources.DiskInfo_Size + ":" + DriveInfoArray[rowIndex].Size + "\n"
                    + NPit.Properties.Resources.DiskInfo_Volume + ":" + DriveInfoArray[rowIndex].DriveName, "", MessageBoxButton.YesNo))
                    {
                        // As with formatting, the second dialog defaults to No so an accidental
                        // Enter cancels.
                        if (MessageBoxResult.Yes == System.Windows.MessageBox.Show(NPit.Properties.Resources.ReWarning_FirmwareUpdate + "\n\n" + NPit.Properties.Resources.DiskInfo_Model + ":" + DriveInfoArray[rowIndex].Model + "\n"
                        + NPit.Properties.Resources.DiskInfo_Size + ":" + DriveInfoArray[rowIndex].Size + "\n"
                        + NPit.Properties.Resources.DiskInfo_Volume + ":" + DriveInfoArray[rowIndex].DriveName, "", MessageBoxButton.YesNo, MessageBoxImage.None, MessageBoxResult.No))
                        {
                            // This "Model_Version" key is passed to the native call as its second
                            // argument.
                            string TargetModel = DriveInfoArray[rowIndex].Model + "_" + DriveInfoArray[rowIndex].Version;
                            int NVMeFwResult = -1;
                            ExecuteModel.Content = NPit.Properties.Resources.DiskInfo_Model + ":" + DriveInfoArray[rowIndex].Model;
                            ExecuteSize.Content = NPit.Properties.Resources.DiskInfo_Size + ":" + DriveInfoArray[rowIndex].Size;
                            ExecuteVolume.Content = NPit.Properties.Resources.DiskInfo_Volume + ":" + DriveInfoArray[rowIndex].DriveName;
                            ProgressBar.Value = 0;

                            ExecuteModel.Visibility = Visibility.Visible;
                            ExecuteSize.Visibility = Visibility.Visible;
                            ExecuteVolume.Visibility = Visibility.Visible;
                            ProgressbarArea.Visibility = Visibility.Visible;
                            FirmwareUpdateLabel.Visibility = Visibility.Visible;
                            ProgressBar.Visibility = Visibility.Visible;
                            ProgressBar.Maximum = 100;
                            ProgressBar.Minimum = 0.0;
                            FwRun.IsEnabled = false;
                            FwUpdateListUpdate.IsEnabled = false;
                            Back.IsEnabled = false;
                            var FwUpdateTask = Task.Run(() =>
                            {
                                NVMeFwResult = UpdateFirmware(DriveInfoArray[rowIndex].PhysicalDrive, TargetModel);
                            });
                            // Same timed progress as formatting: one step every 100 ms, capped at
                            // 90 until the call reports 0 or the task finishes.
                            while (!FwUpdateTask.IsCompleted)
                            {
                                if (NVMeFwResult == 0) break;
                                if (ProgressBar.Value < 90)
                                {
                                    ProgressBar.Dispatcher.Invoke(() => ProgressBar.Value++);
                                }
                                await Task.Delay(100);
                            }
                            if (NVMeFwResult == 0)
                            {
                                ProgressBar.Value = 100;
                                System.Windows.MessageBox.Show(NPit.Properties.Resources.Complated_FirmwareUpdate);
                                // On success the firmware page is rebuilt so the new current
                                // version and any remaining update are shown.
                                DisplayFwUpdateTargetDevice(null, null);
                            }
                            else
                            {
                                System.Windows.MessageBox.Show(NPit.Properties.Resources.Failured_FirmwareUpdate + "\n" + NPit.Properties.Resources.ErrorCode + NVMeFwResult);
                            }
                            ProgressbarArea.Visibility = Visibility.Hidden;
                            ExecuteModel.Visibility = Visibility.Hidden;
                            ExecuteSize.Visibility = Visibility.Hidden;
                            ExecuteVolume.Visibility = Visibility.Hidden;
                            FirmwareUpdateLabel.Visibility = Visibility.Hidden;
                            ProgressBar.Visibility = Visibility.Hidden;
                            FwRun.IsEnabled = true;
                            FwUpdateListUpdate.IsEnabled = true;
                            Back.IsEnabled = true;
                        }
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show(NPit.Properties.Resources.Warning_FirmwareVersion);
                }
            }
        }

        //先頭画面に戻る
        private void BackToPreviousPage(System.Object sender, RoutedEventArgs e)
        {
            // Restores the start page: both grids, their buttons and the info text are hidden and
            // the background, logo and three menu buttons shown again.
            FormatDevice.Visibility = Visibility.Hidden;
            FormatRun.Visibility = Visibility.Hidden;
            FwRun.Visibility = Visibility.Hidden;
            FwDevice.Visibility = Visibility.Hidden;
            Back.Visibility = Visibility.Hidden;
            BG_Design.Visibility = Visibility.Visible;
            BG_Logo.Visibility = Visibility.Visible;
            Format.Visibility = Visibility.Visible;
            FwUpdate.Visibility = Visibility.Visible;
            Info.Visibility = Visibility.Visible;
            FormatListUpdate.Visibility = Visibility.Hidden;
            FwUpdateListUpdate.Visibility = Visibility.Hidden;
            InfoTextBox.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// DataGridのセルを取得します。
        /// </summary>
        /// <param name="row">行番号</param>
        /// <param name="column">列番号</param>
        /// <returns>配置されているコントロール</returns>
        private DataGridCell GetCell(int row, int column)
        {
            // Always reads from the firmware grid; only the colouring pass in
            // DisplayFwUpdateTargetDevice calls this.
            var r = GetRow(FwDevice, row);
            if (r != null)
            {
                // The cells of a row live under its DataGridCellsPresenter, whose generator maps a
                // column index to the cell container.
                var presenter = GetVisualChild<DataGridCellsPresenter>(r);
                if (presenter != null)
                {
                    return (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                }
            }

            // Null when the row or its cell presenter is not realized; the caller then skips
            // colouring.
            return null;
        }
        /// <summary>
        /// DataGridの行を取得します。
        /// </summary>
        /// <param name="dataGrid">対象のDataGrid</param>
        /// <param name="index">行番号</param>
        /// <returns>行</returns>
        private DataGridRow GetRow(DataGrid dataGrid, int index)
        {
            // With row virtualization, rows that have never been scrolled into view have no
            // container and this returns null.
            var row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(index);
            // レコードの仮想化で対象行が見つからない場合に行う
            if (row == null)
            {
                // Layout is updated, the item scrolled into view and layout updated again so the
                // generator creates the row before the second lookup.
                dataGrid.UpdateLayout();
                dataGrid.ScrollIntoView(dataGrid.Items[index]);
                dataGrid.UpdateLayout();
                row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }
        /// <summary>
        /// ビジュアルツリーから指定した型の子要素を取得します。
        /// </summary>
        /// <typeparam name="T">子要素の型</typeparam>
        /// <param name="parent">親要素</param>
        /// <returns>最初に見つかった子要素</returns>
        private T GetVisualChild<T>(Visual parent) where T : Visual
        {
            // Depth-first search: each child is tested itself before its subtree is searched, and
            // the first match in that order is returned.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                Visual child = (Visual)VisualTreeHelper.GetChild(parent, i);
                // A child of the wrong type is searched recursively; null from its subtree moves
                // the loop to the next sibling.
                T result = child as T ?? GetVisualChild<T>(child);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }
        /// <summary>
        /// Turns the native reply into DriveInfoArray entries for supported models and returns how
        /// many were kept; the caller's table argument is not used here.
        /// </summary>
        private int CreateList(System.Data.DataTable dataTable, string getDeviceString)
        {
            // Removing "PHYSICALDRIVE" and every ":" leaves the physical drive field as the
            // remaining text and turns a drive letter like "E:" into "E", the form compared with
            // DriveInfo names below.
            getDeviceString = getDeviceString.Replace("PHYSICALDRIVE", "");
            getDeviceString = getDeviceString.Replace(":", "");
            var splitBuffer = getDeviceString.Split("/");

            // The number of public DeviceInfo fields sets how many tokens make one device, so
            // adding a public field to DeviceInfo changes the parsing of every reply.
            int fieldCount = typeof(DeviceInfo).GetFields().Length;
            // A partial last group still makes a row: with six fields and 13 tokens, ceil(13 / 6)
            // = 3 rows, the last holding one token and five empty strings.
            int rowCount = (int)Math.Ceiling(splitBuffer.Length / (double)fieldCount);
            int deviceCount = rowCount;
            int deviceIndex = 0;
            DriveInfoArray = new DeviceInfo[rowCount];
            ConnectedDeviceInfoArray = new string[rowCount, fieldCount];
            // Tokens are laid out row by row, so token i * fieldCount + j becomes field j of
            // device i.
            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < fieldCount; j++)
                {
                    int bufferIndex = i * fieldCount + j;
                    if (bufferIndex < splitBuffer.Length)
                    {
                        ConnectedDeviceInfoArray[i, j] = splitBuffer[bufferIndex];
                    }
                    else
                    {
                        ConnectedDeviceInfoArray[i, j] = "";
                    }
                }
            }
            for (int k = 0; k < rowCount; k++)
            {
                try
                {
                    // Column 3 is the model; a row is kept only if the model starts with "NX-" or
                    // with the longer twelve-character prefix checked next, otherwise the count
                    // drops and no entry is written.
                    if (ConnectedDeviceInfoArray[k, 3] == "" || ConnectedDeviceInfoArray[k, 3].Substring(0, 3) != "NX-")
                    {
                        string model = ConnectedDeviceInfoArray[k, 3];
                        // A model exactly twelve characters long is rejected even if it equals the
                        // prefix, because the length must exceed 12.
                        if (model.Length <= 12 || model.Substring(0, 12) != "Lanrelio NX-")
                        {
                            deviceCount--;
                            continue;
                        }
                    }
                    // Devices without a drive letter show "-", which never matches a drive name in
                    // the volume-label loop below.
                    if (ConnectedDeviceInfoArray[k, 0] == "")
                    {
                        DriveInfoArray[deviceIndex].DriveLetter = "-";
                    }
                    else
                    {
                        DriveInfoArray[deviceIndex].DriveLetter = ConnectedDeviceInfoArray[k, 0];
                    }
                    // Field order in the reply is drive letter, physical drive, version, model,
                    // size.
                    DriveInfoArray[deviceIndex].PhysicalDrive = ConnectedDeviceInfoArray[k, 1];
                    DriveInfoArray[deviceIndex].Version = ConnectedDeviceInfoArray[k, 2];
                    DriveInfoArray[deviceIndex].Model = ConnectedDeviceInfoArray[k, 3];
                    DriveInfoArray[deviceIndex].Size = ConnectedDeviceInfoArray[k, 4];
                    // deviceIndex advances only for kept rows, keeping accepted devices contiguous
                    // from index 0.
                    deviceIndex++;
                }
                catch (Exception)
                {
                    // A model shorter than three characters makes Substring throw, and such a row
                    // is dropped the same way as an unsupported model.
                    deviceCount--;
                    continue;
                }
            }

            DriveInfo[] drive = DriveInfo.GetDrives();
            foreach (DriveInfo info in drive)
            {
                // The "C:\" drive is skipped, so a device whose letter is C never gets a volume
                // label here.
                if (info.Name != "C:\\")
                {
                    for (int i = 0; i < DriveInfoArray.Length; i++)
                    {
                        // Compares the single letter left after the ":" was removed with the first
                        // character of the drive root, such as "E" from "E:\".
                        if (DriveInfoArray[i].DriveLetter == info.Name.Substring(0, 1))
                        {
                            try
                            {
                                // Reading VolumeLabel can throw, for example on a drive that is
                                // not ready; an empty name is stored instead.
                                DriveInfoArray[i].DriveName = info.VolumeLabel;
                            }
                            catch (Exception)
                            {
                                DriveInfoArray[i].DriveName = "";
                            }
                        }
                    }
                }
            }
            // Equals rowCount minus every rejected row, which is also the number of filled
            // DriveInfoArray entries.
            return deviceCount;
        }

        //Infomation画面表示
        private void DisplayInformation(System.Object sender, RoutedEventArgs e)
        {
            // Shows the about text in place of the start page; the Back button returns to it
            // through BackToPreviousPage.
            BG_Design.Visibility = Visibility.Hidden;
            BG_Logo.Visibility = Visibility.Hidden;
            Format.Visibility = Visibility.Hidden;
            FwUpdate.Visibility = Visibility.Hidden;
            Info.Visibility = Visibility.Hidden;
            Back.Visibility = Visibility.Visible;
            InfoTextBox.Visibility = Visibility.Visible;
            // Clearing first prevents the text from repeating each time the page is opened.
            InfoTextBox.Document.Blocks.Clear();
            InfoTextBox.AppendText(NPit.Properties.Resources.Info_App_Name);
            InfoTextBox.AppendText(NPit.Properties.Resources.Info_App_Version);
            // The version shown is the file version of the running executable, read from its file
            // on disk.
            FileVersionInfo vi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            InfoTextBox.AppendText(vi.FileVersion);
            InfoTextBox.AppendText(NPit.Properties.Resources.Info_Copyright);
        }

        //マウスが要素に入った場合
        private void General_MouseEnter(object sender, MouseEventArgs e)
        {
            // Shared hover handlers for clickable elements: a hand cursor on enter and the arrow
            // restored on leave.
            this.Cursor = Cursors.Hand;
        }
        //マウスが要素から出た場合
        private void General_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }

    }
}
