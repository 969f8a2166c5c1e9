/*
 * Runs a one-window firmware updater for a device that appears as both a small removable volume
 * labelled SMAN and a serial port. A window hook watches device arrival and removal; on arrival
 * the SMAN volume is located, and if it was found and exactly one new serial port appeared, that
 * port is opened and polled once a second until the device replies with its versions. The reply
 * decides between an update page and an up-to-date page. Clicking update formats the volume on a
 * worker thread and then copies an embedded image onto it on another thread. UpdateStep, the port
 * and drive fields and the page shown by ChangePage are the state these steps share, and removing
 * the SMAN volume before step 4 resets them to page 1.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace Sman6_Firmware_Update
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Snapshot of port names; each arrival compares a fresh list against it to find the one
        /// new port, then replaces it.
        /// </summary>
        public  string[] ports = SerialPort.GetPortNames();
        
        /// <summary>
        /// The single port in use; ComportConnect closes and replaces it, and the reply handler or
        /// the removal handler closes it.
        /// </summary>
        public static SerialPort _serialPort;
        /// <summary>
        /// Its interval and handler are set in the constructor, but only ComportConnect starts it,
        /// once a port opens.
        /// </summary>
        private DispatcherTimer _timer = new DispatcherTimer();
        private String AppName = "SMAN6-fw-104";
        /// <summary>
        /// Versions the device reports are compared against FWVer and PTVer; a lower value in
        /// either means an update is offered.
        /// </summary>
        private int FWVer = 104;
        private int PTVer = 41;
        /// <summary>
        /// Root of the detected SMAN volume, such as "E:\\"; the removal handler uses it to tell
        /// whether that volume is still present, and clears it when it is not.
        /// </summary>
        private string disknum = "";
        /// <summary>
        /// Base name of both the embedded resource and the file written to the volume root.
        /// </summary>
        string filename = "1491-SMX82V-104-41";
        /// <summary>
        /// Mirrors the page number given to ChangePage: 1 waiting, 2 update offered, 3 formatting
        /// and copying, 4 done, 11 already latest, 12 not a SMAN device. Removal only resets the
        /// flow while this is below 4, which covers 1 to 3 but not 11 or 12.
        /// </summary>
        private int UpdateStep = 1;

        /// <summary>
        /// Drive snapshot that getdisk compares against and replaces after each scan.
        /// </summary>
        private DriveInfo[] drives = DriveInfo.GetDrives();

        public MainWindow()
        {
            InitializeComponent();
            Title = AppName;

            // Refreshed here so the first arrival compares against the devices present when the
            // window opened.
            drives = DriveInfo.GetDrives();
            ports = SerialPort.GetPortNames();
            Console.WriteLine(drives);
            ChangePage(1);
            _timer.Interval = TimeSpan.FromSeconds(1);
            _timer.Tick += _timer_Tick;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The hook needs the Win32 window behind this WPF window, and that window exists only
            // once the WPF window has loaded.
            hwndSource = PresentationSource.FromVisual(this) as HwndSource;
            if (hwndSource != null)
            {
                hwndSource.AddHook(new HwndSourceHook(DeviceChanged));
            }
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            if (hwndSource != null)
            {
                hwndSource.RemoveHook(new HwndSourceHook(DeviceChanged));
            }
        }

        /// <summary>
        /// Static, so it is shared by all MainWindow instances.
        /// </summary>
        private static HwndSource hwndSource;
        /// <summary>
        /// Set by getdisk when a qualifying SMAN volume is found, and cleared only by the removal
        /// handler. An arrival connects to a new port only while this is true.
        /// </summary>
        private bool IsSMANUSB_Plug;
        /// <summary>
        /// Drive recorded by getdisk; the update click passes it to the worker threads, and the
        /// removal handler sets it to null.
        /// </summary>
        DriveInfo mydrives;

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true, BestFitMapping = false)]
        private static extern long GetVolumeInformation(string PathName, StringBuilder VolumeNameBuffer,
                uint VolumeNameSize, ref uint VolumeSerialNumber,
                ref uint MaximumComponentLength, ref uint FileSystemFlags,
                StringBuilder FileSystemNameBuffer, uint FileSystemNameSize);
        /// <summary>
        /// Scans ready removable drives and stops at the first one labelled SMAN whose total size
        /// is below 0x1000000 bytes (16 MiB), recording its root, the DriveInfo and the plug flag.
        /// A SMAN-labelled drive at or above that size shows page 12, and the scan goes on. When
        /// nothing qualifies, the earlier values of the flag, disknum and mydrives are left as they
        /// were.
        /// </summary>
        private void getdisk()
        {
            DriveInfo[] drives = DriveInfo.GetDrives();
            Console.WriteLine(drives);
            foreach (DriveInfo drive in drives)
            {
                if (drive.DriveType == DriveType.Removable && drive.IsReady)
                {
                    if (drive.Name == "C:\\" || drive.Name== "D:\\")
                    {
                        Console.WriteLine("is " + drive.Name);
                    }
                    Console.WriteLine(drive.Name + "__plug__" + drive.VolumeLabel);
                    if (drive.VolumeLabel == "SMAN")
                    {
                        // For example, an 8 MiB volume (0x800000) passes, while a 32 GB stick with
                        // the same label goes to page 12.
                        if (drive.TotalSize < 0x1000000)
                        {
                            bool isdisk = false;
                            foreach (DriveInfo ds in this.drives)
                            {
                                if (ds.Name == drive.Name)
                                {
                                    isdisk = true;
                                }
                            }
                            IsSMANUSB_Plug = true;
                            disknum = drive.Name;
                            mydrives = drive;
                            if (isdisk == false)
                            {
                                Console.WriteLine("重複了...");
                            }
                            break;

                        }
                        else
                        {
                            Console.WriteLine("disk name is not sman");
                            // Runs on the window thread here, so the Dispatcher.Invoke inside
                            // ISNotSMANPage runs at once.
                            ISNotSMANPage();
                        }
                    }

                }

            }
            // Stored even when the loop ended by break, so the next scan compares against this
            // one.
            this.drives = drives;
            return;
        }
        //偵測USB鍵是否被移除
        public const int WM_DEVICECHANGE = 0x219;
        public const int DBT_DEVICEARRIVAL = 0x8000;      //系統偵測到有新硬體裝置加入
        public const int DBT_CONFIGCHANGECANCELED = 0x0019;   //add from MSDN
        public const int DBT_CONFIGCHANGED = 0x0018;  //add from MSDN
        public const int DBT_CUSTOMEVENT = 0x8006;        // user-defined event
        public const int DBT_DEVICEQUERYREMOVE = 0x8001;      //準備要移除
        public const int DBT_DEVICEQUERYREMOVEFAILED = 0x8002;    //取消要移除
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;   //裝置已安全移除
        public const int DBT_DEVICEREMOVEPENDING = 0x8003;    //移除中
        public const int DBT_DEVICETYPESPECIFIC = 0x8005;     //type specific event
        public const int DBT_DEVNODES_CHANGED = 0x0007;   //add from MSDN
        public const int DBT_QUERYCHANGECONFIG = 0x0017;  //add from MSDN
        public const int DBT_USERDEFINED = 0xFFFF;            //user-defined event
        public const uint GENERIC_READ = 0x80000000;
        public const int GENERIC_WRITE = 0x40000000;
        public const int FILE_SHARE_READ = 1;
        public const int FILE_SHARE_WRITE = 2;
        public const int IOCTL_STORAGE_EJECT_MEDIA = 2967560;
        /// <summary>
        /// Counts DBT_DEVNODES_CHANGED messages since the last arrival or removal; the count is
        /// only logged.
        /// </summary>
        private int nMessageNum = 0;
        /// <summary>
        /// Tick counter for the version poll; reset to 0 each time a port is opened.
        /// </summary>
        private int timerCount = 0;

        /// <summary>
        /// Window procedure hook that runs on the window's thread, so every Sleep here freezes the
        /// UI. Only WM_DEVICECHANGE is acted on; handled is never set and zero is returned, so the
        /// message still reaches the default handling.
        /// </summary>
        private IntPtr DeviceChanged(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {

            if (msg == WM_DEVICECHANGE)
            {
                int nEventType = wParam.ToInt32();
                switch (nEventType)
                {
                    case DBT_DEVICEARRIVAL:
                        //DBT_DEVICEARRIVAL 裝置插入事件 
                        Console.WriteLine("DBT_DEVICEARRIVAL: " +(nMessageNum));
                        this.nMessageNum = 0;
                        // Pauses 500 ms before the drives and ports are read.
                        System.Threading.Thread.Sleep(500); //延遲500ms
                        getdisk();
                        string[] newports = SerialPort.GetPortNames();
                        Console.WriteLine("DBT_DEVICEARRIVAL newports:" + string.Join(", ", newports) + ",ports:" + string.Join(", ", ports));
                        // Only an increase of exactly one port counts as the device's serial port;
                        // two new ports at once, or none, goes to the else branch.
                        if (newports.Length - ports.Length == 1)
                        {
                            Console.WriteLine("new port plug");
                            foreach (string port in newports)
                            {
                                // Only the port missing from the old snapshot is connected, and
                                // only if getdisk found the SMAN volume; a new port without that
                                // volume shows page 12.
                                if (Array.IndexOf<string>(ports, port) < 0)
                                {
                                    try
                                    {
                                        if (IsSMANUSB_Plug)
                                        { 
                                            ComportConnect(port);
                                        }
                                        else
                                        {
                                            ChangePage(12);
                                        }
                                        
                                    }
                                    catch (InvalidOperationException)
                                    {
                                        Console.WriteLine("connect err");
                                    }
                                }
                                else
                                {
                                    ChangePage(12);
                                }
                                
                                
                            }
                        }
                        else
                        {
                            // The volume arrived but no single new port did: while still at step 1
                            // with no open port, page 12 is shown.
                            if(IsSMANUSB_Plug &&  UpdateStep==1)
                            {
                                if (_serialPort != null)
                                {
                                    if (_serialPort.IsOpen == false)
                                    {
                                        ChangePage(12);
                                    }
                                } else
                                {
                                    ChangePage(12);
                                }
                                
                            }                            

                        }
                        // Replaced after the comparison so the next arrival compares against the
                        // current set.
                        ports = newports;
                        Console.WriteLine("add ports: [{0}]", string.Join(", ", ports));

                        break;
                    case DBT_DEVICEREMOVECOMPLETE: //0x8004: 裝置卸除完成事件
                        this.nMessageNum = 0;
                        ports = SerialPort.GetPortNames();
                        System.Threading.Thread.Sleep(500); //延遲500ms
                        Console.WriteLine("del ports: [{0}]", string.Join(", ", ports));
                        drives = DriveInfo.GetDrives();
                        // Becomes true only if a SMAN-labelled removable drive still has the same
                        // root as the one recorded in disknum; a SMAN volume under another letter
                        // does not count.
                        bool smanDiskPresent = false;
                        foreach (DriveInfo drive in drives)
                        {
                            if (drive.DriveType == DriveType.Removable)
                            {
                                Console.WriteLine(drive.Name + "__plug__" + drive.VolumeLabel);
                                if (drive.VolumeLabel == "SMAN")
                                {
                                    if (drive.Name == disknum)
                                    {
                                        smanDiskPresent = true;
                                    }
                                }

                            }

                        }
                        if (smanDiskPresent)
                        {
                            IsSMANUSB_Plug = true;
                        }
                        else
                        {
                            IsSMANUSB_Plug = false;
                            // Below step 4 the flow returns to page 1 and polling stops; at 4, 11
                            // or 12 the page stays, but the recorded drive is still cleared below.
                            if (UpdateStep < 4)
                            {
                                UpdateStep = 1;
                                ChangePage(1);
                                if (_timer.IsEnabled)
                                {
                                    _timer.Stop();
                                }
                                ports = SerialPort.GetPortNames();
                                Console.WriteLine("del1 ports: [{0}]", string.Join(", ", ports));
                                if (_serialPort != null)
                                {
                                    // The port is released only in the not-open case, followed by
                                    // a 1 s pause and a fresh port list.
                                    if (_serialPort.IsOpen == false)
                                    {
                                        _serialPort.Close();
                                        _serialPort.Dispose();
                                        _serialPort = null;
                                        System.Threading.Thread.Sleep(1000);
                                        ports = SerialPort.GetPortNames();
                                        Console.WriteLine("del2 ports: [{0}]", string.Join(", ", ports));
                                    }
                                }

                            }
                            // Cleared at every step, including 4, 11 and 12.
                            disknum = "";
                            mydrives = null ;


                        }
                        break;
                    case DBT_DEVNODES_CHANGED: //0x0007: // 裝置有異動, 不一定是多或少裝置觸發的,  
                        // Only logged; the next arrival or removal resets the counter.
                        Console.WriteLine("nMessageNum: " + (++nMessageNum));
                        if(_serialPort!=null)
                        {
                            bool isOPen = _serialPort.IsOpen;
                        }
                        break;
                }
            }
            return IntPtr.Zero;
        }



        /// <summary>
        /// Raised on a serial-port thread, so the work is queued to the window thread with
        /// BeginInvoke. Everything available is read in one go and both buffers are emptied. A
        /// reply is accepted only if it holds more than five bytes and starts with '&gt;'; anything
        /// else is dropped, and the timer keeps sending.
        /// </summary>
        private void OnDataReceived(object sender, SerialDataReceivedEventArgs e)
        {


            this.Dispatcher.BeginInvoke(new Action(() => {
                SerialPort serialPort = (SerialPort)sender;
                if (serialPort.IsOpen == true)
                {
                    
                    byte[] readBuffer = new byte[serialPort.BytesToRead];
                    serialPort.Read(readBuffer, 0, readBuffer.Length);
                    serialPort.DiscardInBuffer();
                    serialPort.DiscardOutBuffer();
                    Console.WriteLine("rec: [{0}]", string.Join(", ", readBuffer));
                    if (readBuffer.Length > 5 && readBuffer[0] == '>')
                    {
                        // Byte 1 is compared with FWVer and byte 5 with PTVer. For example, a
                        // reply whose byte 1 is 103 goes to page 2 even when byte 5 is 41, while
                        // 104 or more with 41 or more goes to page 11.
                        if (readBuffer[1] < FWVer || readBuffer[5] < PTVer)
                        {
                            UpdateStep = 2;
                            ChangePage(2);
                        }
                        else
                        {
                            UpdateStep = 11;
                            ChangePage(11);
                        }
                        // Either outcome ends polling and closes the port, so no further replies
                        // are read.
                        _timer.Stop();
                        if (_serialPort.IsOpen)
                        {
                            _serialPort.Close();
                            _serialPort.Dispose();
                        }
                    }
                    
                }
            }));


        }

        /// <summary>
        /// Opens the given port at 115200 baud, with 8 data bits, no parity and one stop bit, after
        /// closing any earlier port. If opening throws an IO or access error, the port object is
        /// disposed and the timer is not started. On success the tick counter is reset and the
        /// timer starts polling.
        /// </summary>
        private void ComportConnect(string comport)
        {
            if (_serialPort != null)
            {
                _serialPort.Close();
                _serialPort.Dispose();
                _serialPort = null;
            }
            _serialPort = new SerialPort(comport);
            _serialPort.PortName = comport;
            _serialPort.BaudRate = 115200;
            _serialPort.Parity = Parity.None;
            _serialPort.DataBits = 8;
            _serialPort.StopBits = StopBits.One;
            _serialPort.DataReceived -= new SerialDataReceivedEventHandler(OnDataReceived);
            _serialPort.DataReceived += new SerialDataReceivedEventHandler(OnDataReceived);
            try
            {
                if (_serialPort.IsOpen == false)
                {
                    _serialPort.Open();
                    _serialPort.DiscardInBuffer();
                    _serialPort.DiscardOutBuffer();
                }
            }
            catch (IOException ex)
            {

                System.Console.WriteLine(ex.Message);
                _serialPort.Dispose();
            }
            catch (UnauthorizedAccessException ex)
            {

                System.Console.WriteLine(ex.Message);
                _serialPort.Dispose();
            }
            // Polling starts only when Open succeeded.
            if(_serialPort.IsOpen)
            {
                System.Threading.Thread.Sleep(50);
                timerCount = 0;
                _timer.Start();
            }
            
        }
        /// <summary>
        /// Sends the poll frame on every tick while the port is open. With timerCount starting at
        /// 0, ticks 1 to 3 raise it to 3, and tick 4 shows page 12 and stops the timer while still
        /// sending. Without a valid reply the device therefore gets four polls, and page 12 appears
        /// about four seconds after the port opened.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            if (timerCount < 3)
            {
                timerCount++;
            }
            else
            {
                Console.WriteLine("timerCount:" + timerCount);
                ISNotSMANPage();
                _timer.Stop();
            }
            if (_serialPort!=null)
            {
                if (_serialPort.IsOpen)
                {
                    try
                    {
                        // The same frame is sent on every tick.
                        byte[] WriteBuffer = new byte[] { 0x23, 0x36, 0x00, 0x00, 0x00, 0x00, 0x00, 0x59, 0x0D, 0x0A };
                        Console.WriteLine("send : [{0}]", string.Join(", ", WriteBuffer));
                        _serialPort.Write(WriteBuffer, 0, WriteBuffer.Length);
                    }
                    catch (InvalidOperationException ex)
                    {
                        Console.WriteLine("Write err:" + ex.Message);

                    }

                }
            }
        }

        /// <summary>
        /// Copies the embedded image SMANBIN/&lt;filename&gt;.bin to the root of the detected drive
        /// one byte at a time and updates the progress bar as it goes. mydrives is the drive handed
        /// in by CmdProcess, as removing the drive sets the field to null while this thread runs.
        /// </summary>
        private void ModifyUI(DriveInfo mydrives)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // With the current filename this resolves to
            // Sman6_Firmware_Update.SMANBIN.1491-SMX82V-104-41.bin.
            string resourceName = "Sman6_Firmware_Update.SMANBIN." + filename + ".bin";
            try
            {
                using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    double streamLength = stream.Length;
                    // Written to the volume root, for example "E:\\1491-SMX82V-104-41.bin";
                    // File.Create replaces any file of that name.
                    using (Stream writer= File.Create(mydrives.Name + filename + ".bin"))
                    {
                        for (int i = 0; i < stream.Length; i++)
                        {
                            writer.WriteByte(reader.ReadByte());

                            // Percentage of bytes already written. For example, i = 50000 of
                            // 200000 gives 25. The last byte gives just under 100, so the bar is
                            // set to 100 after the loop.
                            double percent = (i / streamLength) * 100.0;
                            // Invoke blocks this thread until the window thread has set the bar,
                            // once for every byte.
                            Dispatcher.Invoke(() =>
                            {
                                UpdateProgress.Value = (int)percent;

                            });

                        }
                    }
                }
            }
            catch (IOException)
            {
                if (MessageBox.Show("File transmit failed!", "Error", MessageBoxButton.OK, MessageBoxImage.Error) == MessageBoxResult.OK)
                {
                    Dispatcher.Invoke(() =>
                    {
                        this.Close();
                    });
                }
            }

            // Marks the end of the copy with a full bar, step 4 and its page.
            Dispatcher.Invoke(() =>
            {
                UpdateProgress.Value = 100;
                UpdateStep = 4;
                ChangePage(4);
            });
        }
        private void SMANUpdateBT_Click(object sender, RoutedEventArgs e)
        {
            // Page 3 disables the update button, so it cannot be clicked again while this run is
            // going.
            UpdateStep = 3;
            ChangePage(3);
            System.Threading.Thread.Sleep(10);
            Console.WriteLine("format disk: " + mydrives.Name + ":\\ ");
            DriveInfo drive = mydrives;
            // Formatting runs on its own thread so the window keeps handling messages while
            // cmd.exe works.
            System.Threading.Thread CmdProcessThread = new System.Threading.Thread(() => CmdProcess(drive));
            CmdProcessThread.Start();
            return;

        }
        /// <summary>
        /// Formats only when the drive recorded at detection is not C:, is still labelled SMAN, has
        /// the same letter and is under 16 MiB, and copies only if the format succeeded; otherwise an
        /// error is shown and the window closes. mydrives is the drive handed in by the click, as
        /// removing the drive sets the field to null while this thread runs.
        /// </summary>
        private void CmdProcess(DriveInfo mydrives)
        {
            if (disknum!= "C:\\")
            {
                if (mydrives.VolumeLabel == "SMAN")
                {
                    if (mydrives.Name == disknum)
                    {
                        if (mydrives.TotalSize < 0x1000000)
                        {
                            // For a drive root "E:\\" this builds "/c echo y | format
                            // E:/q/u/v:SMAN", a quick format that keeps the SMAN label, with echo
                            // y answering format's confirmation prompt.
                            string command = "/c echo y" + " | format " + mydrives.Name.Substring(0, 1) + ":/q/u/v:SMAN";
                            System.Diagnostics.ProcessStartInfo processInfo = new System.Diagnostics.ProcessStartInfo();
                            processInfo.FileName = "cmd.exe";
                            processInfo.Arguments = command;
                            processInfo.UseShellExecute = false;
                            // Output is redirected, and each line goes to OutputDataReceived for
                            // logging. BeginOutputReadLine must come after Start.
                            processInfo.RedirectStandardOutput = true;
                            processInfo.CreateNoWindow = true;

                            System.Diagnostics.Process process = new System.Diagnostics.Process();
                            process.StartInfo = processInfo;
                            process.OutputDataReceived += new System.Diagnostics.DataReceivedEventHandler(OutputDataReceived);
                            process.Start();

                            process.BeginOutputReadLine();
                            // Blocks this worker thread until format ends; only exit code 0 leads
                            // on to the copy.
                            process.WaitForExit();
                            bool formatted = process.ExitCode == 0;
                            process.Dispose();
                            if (formatted)
                            {
                                // The copy runs on yet another thread, and this thread ends right
                                // after starting it.
                                System.Threading.Thread ModifyUIThread = new System.Threading.Thread(() => ModifyUI(mydrives));
                                ModifyUIThread.Start();
                                return;
                            }
                        }
                    }
                }

            }
            // The message box is shown from the worker thread. Closing is passed to the window
            // thread, because only that thread can touch a WPF window.
            if (MessageBox.Show("File transmit failed!", "Error", MessageBoxButton.OK, MessageBoxImage.Error) == MessageBoxResult.OK)
            {
                Dispatcher.Invoke(() =>
                {
                    this.Close();
                });
            }
        }
        /// <summary>
        /// Receives each redirected line of format output; a null Data marks the end of the stream.
        /// </summary>
        private void OutputDataReceived(object sender, System.Diagnostics.DataReceivedEventArgs e)
        {
            Console.WriteLine(e.Data);
        }
        /// <summary>
        /// Closes the window from the final page's button.
        /// </summary>
        private void Step5OkBT_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Called from the timer and from getdisk. Dispatcher.Invoke runs the change on the window
        /// thread, and runs it at once when already there.
        /// </summary>
        private void ISNotSMANPage()
        {
            Dispatcher.Invoke(() =>
            {
                UpdateStep = 12;
                ChangePage(12);
            });
        }
        /// <summary>
        /// Collapses all nine elements first, so only the set named for the page is visible
        /// afterwards. Any number other than 1, 2, 3, 4, 11 or 12 leaves all of them collapsed. The
        /// update button is enabled on pages 2 and 4, disabled on 1 and 3, and left as it was on 11
        /// and 12.
        /// </summary>
        private void ChangePage(int i)
        {
            this.StepVerLatest_layout.Visibility = System.Windows.Visibility.Collapsed;
            this.StepNotSMAN_layout.Visibility = System.Windows.Visibility.Collapsed;
            this.Step1_layout.Visibility = System.Windows.Visibility.Collapsed;
            this.Step2_layout.Visibility = System.Windows.Visibility.Collapsed;
            this.Step3_layout.Visibility = System.Windows.Visibility.Collapsed;
            this.Step4_layout.Visibility = System.Windows.Visibility.Collapsed;
            this.UpdateProgressLayout.Visibility = System.Windows.Visibility.Collapsed;
            this.TitleImg.Visibility = System.Windows.Visibility.Collapsed;
            this.LogoImg.Visibility = System.Windows.Visibility.Collapsed;
            switch (i)
            {
                case 1:
                    this.Step4_layout.Visibility = System.Windows.Visibility.Collapsed;
                    this.SMANUpdateBT.IsEnabled = false;
                    this.Step1_layout.Visibility = System.Windows.Visibility.Visible;
                    this.TitleImg.Visibility = System.Windows.Visibility.Visible;
                    this.LogoImg.Visibility = System.Windows.Visibility.Visible;
                    break;
                case 2:
                    this.SMANUpdateBT.IsEnabled = true;
                    this.UpdateProgressLayout.Visibility = System.Windows.Visibility.Visible;
                    this.Step2_layout.Visibility = System.Windows.Visibility.Visible;
                    this.TitleImg.Visibility = System.Windows.Visibility.Visible;
                    this.LogoImg.Visibility = System.Windows.Visibility.Visible;
                    break;
                case 3:
                    this.SMANUpdateBT.IsEnabled = false;
                    this.UpdateProgressLayout.Visibility = System.Windows.Visibility.Visible;
                    this.Step3_layout.Visibility = System.Windows.Visibility.Visible;
                    this.TitleImg.Visibility = System.Windows.Visibility.Visible;
                    this.LogoImg.Visibility = System.Windows.Visibility.Visible;
                    break;
                case 4:
                    // Page 4 shows neither the title and logo images nor the progress bar.
                    this.Step4_layout.Visibility = System.Windows.Visibility.Visible;
                    this.SMANUpdateBT.IsEnabled = true;
                    break;
                case 11:
                    this.StepVerLatest_layout.Visibility = System.Windows.Visibility.Visible;
                    break;
                case 12:
                    this.StepNotSMAN_layout.Visibility = System.Windows.Visibility.Visible;
                    break;
            }
        }
    }

}
