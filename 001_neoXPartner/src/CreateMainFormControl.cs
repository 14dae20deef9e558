/*
 * Applies the same lazy, per-lock pattern to the ribbon mode controls of the main form: eleven
 * static fields, each filled by its Get method under its own lock object and reused afterward.
 * CreateAllControl starts one thread per control so the constructors run in parallel. WaitAll
 * takes the locks one after another and so blocks until the constructions in progress finish. Any
 * thread may call a Get method directly; if the worker has not finished, that caller waits on the
 * lock and then receives the same instance.
 */
using neoXPartner.UI.PartnerControl.Ribbon;
using RibbonModeStart = neoXPartner.UI.PartnerControl.Ribbon.start;
using RibbonModeView = neoXPartner.UI.PartnerControl.Ribbon.view;
using RibbonModeData = neoXPartner.UI.PartnerControl.Ribbon.data;
using RibbonModeOption = neoXPartner.UI.PartnerControl.Ribbon.option;
using RibbonModeTeltavik = neoXPartner.UI.PartnerControl.Ribbon.teltavik;
using RibbonModeLayout = neoXPartner.UI.PartnerControl.Ribbon.layout;
using RibbonModeCom = neoXPartner.UI.PartnerControl.Ribbon.com;
using RibbonModeDev = neoXPartner.UI.PartnerControl.Ribbon.dev;
using RibbonModePreset = neoXPartner.UI.PartnerControl.Ribbon.preset;
using System.Threading;

namespace neoXPartner
{
    public static class CreateMainFormControl
    {
        /// <summary>
        /// Each lock object pairs by name with a field below; objPro guards pro and objService
        /// guards service.
        /// </summary>
        private static object objStart = new object();
        private static object objLayout = new object();
        private static object objPreset = new object();
        private static object objView = new object();
        private static object objCom = new object();
        private static object objData = new object();
        private static object objTeltavik = new object();
        private static object objOption = new object();
        private static object objDev = new object();
        private static object objPro = new object();
        private static object objService = new object();
        private static RibbonModeStart start = null;
        private static RibbonModeLayout layout = null;
        private static RibbonModePreset preset = null;
        private static RibbonModeView view = null;
        private static RibbonModeCom com = null;
        private static RibbonModeData data = null;
        private static RibbonModeTeltavik teltavik = null;
        private static RibbonModeOption option = null;
        private static RibbonModeDev dev = null;
        /// <summary>
        /// These two fields need no initializer: static reference fields start as null, which is
        /// the value GetPro and GetService test.
        /// </summary>
        private static pro pro;
        private static service service;
        /// <summary>
        /// Takes objStart first and then the rest. Order does not change the result, because each
        /// lock is released at once, and the total wait is set by the slowest construction still
        /// running.
        /// </summary>
        public static void WaitAll()
        {
            lock (objStart)
            {
            }
            //待機するもの、呼ばないと待機が終わらないもの
            lock (objLayout)
            {
            }
            lock (objPreset)
            {
            }
            lock (objView)
            {
            }
            lock (objCom)
            {
            }
            lock (objData)
            {
            }
            lock (objTeltavik)
            {
            }
            lock (objOption)
            {
            }
            lock (objDev)
            {
            }
            // objPreset is taken a second time here; this pass waits only if another thread holds
            // that lock at that moment.
            lock (objPreset)
            {
            }
            lock (objService)
            {
            }
            lock (objPro)
            {
            }
        }
        //↓各Control生成メソッド↓
        public static RibbonModeStart GetStart()
        {
            lock (objStart)
            {
                // Checked while holding the lock, so only one RibbonModeStart is ever created,
                // even when StartThread and a direct GetStart call overlap.
                if (start == null)
                {
                    start = new RibbonModeStart();
                }

                return start;
            }
        }
        /// <summary>
        /// Fits the ThreadStart delegate; the built control stays in the static field instead of
        /// being returned.
        /// </summary>
        public static void StartThread()
        {
            GetStart();
        }

        public static RibbonModeLayout GetLayout()
        {
            lock (objLayout)
            {
                if (layout == null)
                {
                    layout = new RibbonModeLayout();
                }

                return layout;
            }
        }
        public static void LayoutThread()
        {
            GetLayout();
        }
        
        public static RibbonModePreset GetPreset()
        {
            lock (objPreset)
            {
                if (preset == null)
                {
                    preset = new RibbonModePreset();
                }

                return preset;
            }
        }
        public static void PresetThread()
        {
            GetPreset();
        }
        public static RibbonModeView GetView()
        {
            lock (objView)
            {
                if (view == null)
                {
                    view = new RibbonModeView();
                }

                return view;
            }
        }
        public static void ViewThread()
        {
            GetView();
        }
        public static RibbonModeCom GetCom()
        {
            lock (objCom)
            {
                if (com == null)
                {
                    com = new RibbonModeCom();
                }

                return com;
            }
        }
        public static void ComThread()
        {
            GetCom();
        }
        public static RibbonModeData GetData()
        {
            lock (objData)
            {
                if (data == null)
                {
                    data = new RibbonModeData();
                }

                return data;
            }
        }
        public static void DataThread()
        {
            GetData();
        }
        public static RibbonModeTeltavik GetTeltavik()
        {
            lock (objTeltavik)
            {
                if (teltavik == null)
                {
                    teltavik = new RibbonModeTeltavik();
                }

                return teltavik;
            }
        }
        public static void TeltavikThread()
        {
            GetTeltavik();
        }
        public static RibbonModeOption GetOption()
        {
            lock (objOption)
            {
                if (option == null)
                {
                    option = new RibbonModeOption();
                }

                return option;
            }
        }
        public static void OptionThread()
        {
            GetOption();
        }
        public static RibbonModeDev GetDev()
        {
            lock (objDev)
            {
                if (dev == null)
                {
                    dev = new RibbonModeDev();
                }

                return dev;
            }
        }
        public static void DevThread()
        {
            GetDev();
        }
        public static pro GetPro()
        {
            lock(objPro)
            {
                // The field and its type are both named pro; in this comparison and in the return,
                // the name refers to the field.
                if(pro == null)
                {
                    pro = new pro();
                }
                return pro;
            }
        }
        public static void ProThread()
        {
            GetPro();
        }
        public static service GetService()
        {
            lock (objService)
            {
                if (service == null)
                {
                    service = new service();
                }
                return service;
            }
        }
        public static void ServiceThread()
        {
            GetService();
        }

        /// <summary>
        /// Threads are started without being joined or stored. WaitAll or a Get call is the way to
        /// wait for them. As foreground threads they keep the process alive until their
        /// constructors return, and a constructor exception on one of them is unhandled there.
        /// </summary>
        public static void CreateAllControl()
        {
            Thread thread;
            //Form初期化
            thread = new Thread(StartThread);
            thread.Start();
            //レイアウトモードのRibbonBar
            thread = new Thread(LayoutThread);
            thread.Start();
            //プリセットモード
            thread = new Thread(PresetThread);
            thread.Start();
            //ビューモード
            thread = new Thread(ViewThread);
            thread.Start();
            //通信モード
            thread = new Thread(ComThread);
            thread.Start();
            //データモードのRibbonBar
            thread = new Thread(DataThread);
            thread.Start();
            //専用機能のRibbonBar
            thread = new Thread(TeltavikThread);
            thread.Start();
            //オプションのRibbonBar
            thread = new Thread(OptionThread);
            thread.Start();
            //デバッグのRibbonBar
            thread = new Thread(DevThread);
            thread.Start();
            //プロフェッショナルのRibbonBar
            thread = new Thread(ProThread);
            thread.Start();
            //サービス機能のRibbonBar
            thread = new Thread(ServiceThread);
            thread.Start();
        }
    }
}
