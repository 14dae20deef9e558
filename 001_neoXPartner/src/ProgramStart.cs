/*
 * Runs program startup as an ordered list of named steps on a FuncStepManager. The steps read
 * settings, build controls, show a splash form, start the server, load and check fonts, and
 * initialise the main form and its data. The last step shows the main form. Start registers the
 * steps in order and runs them; some are flagged isAsyn, and how those run is left to
 * FuncStepManager. Because the final step calls Application.Run, Start returns only after the main
 * form closes. The splash field is shared by the splash, main-form and show steps, so the splash
 * step must run before them.
 */
using neoXPartner;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 程式啟動
    /// </summary>
    public class ProgramStart
    {
        #region prop
        /// <summary>
        /// 程式啟動
        /// </summary>
        private static ProgramStart instance = null;

        //加载进度Form
        public SplashForm splash = null;
        /// <summary>
        /// 步驟管理者
        /// </summary>
        private FuncStepManager startMng = new FuncStepManager();

        /// <summary>
        /// Set by Program.StartForm before Start; InitData_Step reads it to decide between the
        /// given file, the autosave and a new document.
        /// </summary>
        public string openFileName = "";

        #endregion

        /// <summary>
        /// 建構式
        /// </summary>
        private ProgramStart()
        {
        }

        #region Func
        /// <summary>
        /// 取得程式啟動
        /// </summary>
        /// <returns>程式啟動</returns>
        public static ProgramStart GetProgramStart()
        {
            // The instance is created lazily on the first call, and every later call returns that
            // same object.
            if (instance == null)
            {
                instance = new ProgramStart();
            }

            return instance;
        }

        /// <summary>
        /// 啟動動作
        /// </summary>
        public void Start()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Turns off WinForms' cross-thread access check, so controls built or touched from the
            // asynchronous steps do not raise that exception.
            Control.CheckForIllegalCrossThreadCalls = false;

            // The order of registration is the run order: read settings, create controls, show
            // splash, start server, init font, check fonts, init main form, init data, show main
            // form.
            FuncStep readSettingStep = new FuncStep("read setting");
            readSettingStep.step += this.ReadSettingStep_Step;
            startMng.AddStep(readSettingStep);

            FuncStep createControlStep = new FuncStep("create control");
            createControlStep.step += this.CreateMainFornControl_step;
            createControlStep.isAsyn = true;
            startMng.AddStep(createControlStep);

            FuncStep showSplashStep = new FuncStep("show splash form");
            showSplashStep.step += this.ShowSplashFormStep_Step;
            startMng.AddStep(showSplashStep);

            FuncStep initServerStep = new FuncStep("init neo10Server");
            initServerStep.step += this.InitNeoXServer_step;
            initServerStep.isAsyn = true;
            startMng.AddStep(initServerStep);

            FuncStep initFontStep = new FuncStep("init font");
            initFontStep.step += this.InitFontStep_Step;
            startMng.AddStep(initFontStep);

            FuncStep checkFontStep = new FuncStep("check windows fonts");
            checkFontStep.step += this.CheckFont_step;
            checkFontStep.isAsyn = true;
            startMng.AddStep(checkFontStep);

            FuncStep initMainFormStep = new FuncStep("init mainForm");
            initMainFormStep.step += this.InitMainFormStep_Step;
            startMng.AddStep(initMainFormStep);

            FuncStep initDataStep = new FuncStep("init data");
            initDataStep.step += this.InitData_Step;
            startMng.AddStep(initDataStep);

            FuncStep showMainFormStep = new FuncStep("show mainForm");
            showMainFormStep.step += this.ShowMainForm_Step;
            startMng.AddStep(showMainFormStep);

            startMng.RunAllStep();
        }

        private void CreateMainFornControl_step()
        {
            LogManager.WriteLog("CreateMainFormControl...Start", LogType.ProStart, LogLevel.Nor);
            // Mono's WinForms can't build controls on several threads at once: there the getters build them on first use.
            if (System.Type.GetType("Mono.Runtime") == null)
            {
                // Builds the main form and item-property controls up front in this step. Under
                // Mono they are built later, on first use.
                CreateMainFormControl.CreateAllControl();
                CreateItemPropertyControl.CreateAllControl();
            }
            LogManager.WriteLog("CreateMainFormControl...End", LogType.ProStart, LogLevel.Nor);

        }

        private void InitNeoXServer_step()
        {
            LogManager.WriteLog("neo10Server...Start", LogType.ProStart, LogLevel.Nor);
            neoXServer server = neoXServer.GetServer();
            // Launches the partner server and connects to it through neoXServer.
            server.Start();
            LogManager.WriteLog("neo10Server...End", LogType.ProStart, LogLevel.Nor);
        }

        private void CheckFont_step()
        {
            LogManager.WriteLog("CheckFont...Start", LogType.ProStart, LogLevel.Nor);
            // Spawns one hidden checkFont child per processor and then waits for all of them to
            // finish.
            ProgramArgs.RunExeWithArgs.CheckFont();
            CheckFontPool.WaitAllCheckFont();
            LogManager.WriteLog("CheckFont...End", LogType.ProStart, LogLevel.Nor);
        }

        private void InitData_Step()
        {
            LogManager.WriteLog("init data...Start", LogType.ProStart, LogLevel.Nor);
            //切換為程式語言
            CultureInfo info = ProgramSetting.GetAET().ci;
            Thread.CurrentThread.CurrentCulture = info;
            Thread.CurrentThread.CurrentUICulture = info;

            //初始化資料
            DataCenter pdata = DataCenter.GetData();

            LogManager.WriteLog("init label manager", LogType.ProStart, LogLevel.Nor);
            pdata.labelManager.Init();

            //讀取自動儲存檔案
            if (string.IsNullOrEmpty(openFileName) && AutoSaveFile.CheckAndLoadAutoSaveFile())
            {
                MainFormNeoX.GetForm().isOpenedFileStart = true;
            }
            else
            {
                if (!string.IsNullOrEmpty(openFileName))
                {
                    MainFormNeoX.GetForm().isOpenedFileStart = true;
                    MainFormNeoX.GetForm().openFileByStart = openFileName;
                }

                //若沒有自動儲存檔，則建立新檔
                PartnerData data = pdata.NewPartnerData(true, DataSystemEnum.Std);
            }

            LogManager.WriteLog("init data...End", LogType.ProStart, LogLevel.Nor);
        }

        /// <summary>
        /// 第0步驟 讀取設定
        /// </summary>
        private void ReadSettingStep_Step()
        {
            LogManager.WriteLog("ReadSetting...Start", LogType.ProStart, LogLevel.Nor);
            //讀取最近開啟檔記錄
            LogManager.WriteLog("RecentFileListSetting.Read", LogType.ProStart, LogLevel.Nor);
            // The settings are read in sequence, and ProgramSetting must be read before GetAET
            // supplies the culture and the value stored in DataCenter.
            RecentFileListSetting.Read();

            LogManager.WriteLog("SettingInit.Init", LogType.ProStart, LogLevel.Nor);
            SettingInit.Init();

            LogManager.WriteLog("ComSetting.Read", LogType.ProStart, LogLevel.Nor);
            ComSetting.Read();

            LogManager.WriteLog("AdbSetting.Read", LogType.ProStart, LogLevel.Nor);
            AdbSetting.Read();

            LogManager.WriteLog("ProgramSetting.Read", LogType.ProStart, LogLevel.Nor);
            ProgramSetting.Read();

            //切換為程式語言
            CultureInfo info = ProgramSetting.GetAET().ci;
            Thread.CurrentThread.CurrentCulture = info;
            Thread.CurrentThread.CurrentUICulture = info;

            //data缺audit要先讀入
            DataCenter.GetData().et = ProgramSetting.GetAET();

            LogManager.WriteLog("MainSetting.Read", LogType.ProStart, LogLevel.Nor);
            MainSetting.Read();

            LogManager.WriteLog("MainFormSetting.Read", LogType.ProStart, LogLevel.Nor);

            MainFormSetting.Read();
            LogManager.WriteLog("MainViewStyleSetting.Read", LogType.ProStart, LogLevel.Nor);
            MainViewStyleSetting.Read();
            LogManager.WriteLog("MainUISetting.Read", LogType.ProStart, LogLevel.Nor);
            MainUISetting.Read();

            //讀取配色
            UIColorSetting.custSetting = UIAPPSettingManager.defaultSetting.Copy();
            LogManager.WriteLog("UIColorSetting.Read", LogType.ProStart, LogLevel.Nor);
            UIColorSetting.Read();

            //設定配置
            LogManager.WriteLog("SetStyle", LogType.ProStart, LogLevel.Nor);
            UIAPPSettingManager.SetStyle(UIColorSetting.uiStyle, false, UIColorSetting.custSetting);
            LogManager.WriteLog("ReadSetting...End", LogType.ProStart, LogLevel.Nor);
        }

        /// <summary>
        /// 第1步驟 初始化字型
        /// </summary>
        private void InitFontStep_Step()
        {
            LogManager.WriteLog("InitFont...Start", LogType.ProStart, LogLevel.Nor);
            //讀取ET
            DalvenexFontAndBarcodeAPI.InitDll(DataCenter.GetET());

            //初始化程式字型
            LogManager.WriteLog("init program font", LogType.ProStart, LogLevel.Nor);
            FontManager.InitProgramFont();

            LogManager.WriteLog("InitFont...End", LogType.ProStart, LogLevel.Nor);
        }

        private void ShowSplashFormStep_Step()
        {
            LogManager.WriteLog("Start show splash form....Start", LogType.ProStart, LogLevel.Nor);
            splash = new SplashForm();
            splash.Show();
            // The work area is measured for the screen the splash form is on and passed on to the
            // main form settings.
            var MaximizedBounds = ScreenInfo.GetWorkAreaSize(splash);

            LogManager.WriteLog("init mainformSetting", LogType.ProStart, LogLevel.Nor);
            MainFormSetting.InitMainFormSetting(MaximizedBounds);
            // Processes pending messages so the splash form paints before the following steps run.
            Application.DoEvents();
            LogManager.WriteLog("Start show splash form....End", LogType.ProStart, LogLevel.Nor);
        }

        private void InitMainFormStep_Step()
        {
            LogManager.WriteLog("init main form...Start", LogType.ProStart, LogLevel.Nor);
            // The splash form must still exist here, because the maximum size comes from the
            // screen it is on.
            var MaximizedBounds = ScreenInfo.GetWorkAreaSize(splash);

            MainFormNeoX mainform = MainFormNeoX.GetForm();

            //取得螢幕最大寬度
            mainform.maxHeight = MaximizedBounds.Height;
            mainform.maxWidth = MaximizedBounds.Width;

            //讀取form設定讓視窗可以顯示
            mainform.isInitShow = true;
            LogManager.WriteLog("init main form", LogType.ProStart, LogLevel.Nor);
            mainform.InitMainFormNeoX();
            LogManager.WriteLog("init main form...End", LogType.ProStart, LogLevel.Nor);
        }

        private void ShowMainForm_Step()
        {
            //秀出主視窗
            LogManager.WriteLog("close splash form", LogType.ProStart, LogLevel.Nor);
            MainFormNeoX mainform = MainFormNeoX.GetForm();

            // The splash is closed just before the main form takes over the message loop.
            splash.Close();

            LogManager.WriteLog("run main form...Start", LogType.ProStart, LogLevel.Nor);

            mainform.isInitShow = true;

            // Blocks until the main form closes; control then returns through Start to the
            // teardown in Program.StartForm.
            Application.Run(mainform);
        }
        #endregion
    }
}
