/*
 * Creates one shared instance of each item property control, lazily and under a lock, and lets
 * callers start all of them in parallel. Each control has its own lock object and its own static
 * field. Its Get method builds the instance on the first call while holding that lock and returns
 * the same instance on every later call. CreateAllControl starts one thread per control, and each
 * thread only calls the matching Get method, so the sixteen constructors run side by side. WaitAll
 * then takes each lock in turn, which blocks while a construction holding that lock is still
 * running.
 */
using neoXPartner.UI.PartnerControl.Layout;
using System.Threading;

namespace neoXPartner
{
    public static class CreateItemPropertyControl
    {
        /// <summary>
        /// One lock object per control, so building one control never blocks callers of another;
        /// the Get method and WaitAll use the same object for a given control.
        /// </summary>
        private static object objLayoutPro = new object();
        private static object objTextPro = new object();
        private static object objbarcodeProperty = new object();
        private static object objlineProperty = new object();
        private static object objpriceProperty = new object();
        private static object objdateProperty = new object();
        private static object objtimeProperty = new object();
        private static object objimageProperty = new object();
        private static object objpresetNoProperty = new object();
        private static object objcounterProperty = new object();
        private static object objtaxProperty = new object();
        private static object objrectangleProperty = new object();
        private static object objdiscSubProperty = new object();
        private static object objdiscPriceProperty = new object();
        private static object objdiscBarcodeProperty = new object();
        private static object objdiscUserProperty = new object();
        /// <summary>
        /// Cached instances: each is null until its Get method first runs, and this class never
        /// sets it back to null.
        /// </summary>
        private static ChildLayoutProperty chpro = null;
        private static TextProperty textProperty = null;
        private static BarcodeProperty barcodeProperty = null;
        private static LineProperty lineProperty = null;
        private static PriceProperty priceProperty = null;
        private static DateProperty dateProperty = null;
        private static TimeProperty timeProperty = null;
        private static ImageProperty imageProperty = null;
        private static PresetNoProperty presetNoProperty = null;
        private static CounterProperty counterProperty = null;
        private static TaxProperty taxProperty = null;
        private static RectangleProperty rectangleProperty = null;
        private static DiscSubProperty discSubProperty = null;
        private static DiscPriceProperty discPriceProperty = null;
        private static DiscBarcodeProperty discBarcodeProperty = null;
        private static DiscUserProperty discUserProperty = null;

        /// <summary>
        /// Each empty lock body returns as soon as its lock is free, so WaitAll finishes once every
        /// construction in progress has released its lock. A thread started by CreateAllControl
        /// that has not yet entered its lock is not waited for.
        /// </summary>
        public static void WaitAll()
        {
            //待機するもの、呼ばないと待機が終わらないもの
            lock (objLayoutPro)
            {
            }
            lock (objTextPro)
            {
            }
            lock (objbarcodeProperty)
            {
            }
            lock (objlineProperty)
            {
            }
            lock (objpriceProperty)
            {
            }
            lock (objdateProperty)
            {
            }
            lock (objtimeProperty)
            {
            }
            lock (objimageProperty)
            {
            }
            lock (objpresetNoProperty)
            {
            }
            lock (objcounterProperty)
            {
            }
            lock (objtaxProperty)
            {
            }
            lock (objrectangleProperty)
            {
            }
            lock (objdiscSubProperty)
            {
            }
            lock (objdiscPriceProperty)
            {
            }
            lock (objdiscBarcodeProperty)
            {
            }
            lock (objdiscUserProperty)
            {
            }
        }
        public static ChildLayoutProperty GetChildLayoutProperty()
        {
            // The null check is inside the lock, so two threads calling at once still create only
            // one ChildLayoutProperty; the second thread waits here and then gets the instance the
            // first one built.
            lock (objLayoutPro)
            {
                if (chpro == null)
                {
                    // If the constructor throws, the field stays null and the lock is released, so
                    // a later call tries again; on a thread started by CreateAllControl that
                    // exception goes unhandled.
                    chpro = new ChildLayoutProperty();
                }

                return chpro;
            }
        }
        /// <summary>
        /// Takes no arguments and returns nothing so it fits the ThreadStart delegate used by
        /// CreateAllControl; the built instance is kept in the static field, not returned.
        /// </summary>
        public static void ChildLayoutPropertyThread()
        {
            GetChildLayoutProperty();
        }

        public static TextProperty GetTextProperty()
        {
            // Same pattern as GetChildLayoutProperty: a caller that arrives while another thread
            // is building the TextProperty blocks here and then receives that same instance.
            lock (objTextPro)
            {
                if (textProperty == null)
                {
                    textProperty = new TextProperty();
                }

                return textProperty;
            }
        }
        public static void TextPropertyThread()
        {
            GetTextProperty();
        }
        public static BarcodeProperty GetBarcodeProperty()
        {
            // The constructor runs on whichever thread calls first; after CreateAllControl, that
            // is usually the worker thread started for this control.
            lock (objbarcodeProperty)
            {
                if (barcodeProperty == null)
                {
                    barcodeProperty = new BarcodeProperty();
                }

                return barcodeProperty;
            }
        }
        public static void BarcodePropertyThread()
        {
            GetBarcodeProperty();
        }
        public static LineProperty GetLineProperty()
        {
            // A direct GetLineProperty call made while LinePropertyThread is still building waits
            // on this lock rather than creating a second LineProperty.
            lock (objlineProperty)
            {
                if (lineProperty == null)
                {
                    lineProperty = new LineProperty();
                }

                return lineProperty;
            }
        }
        public static void LinePropertyThread()
        {
            GetLineProperty();
        }
        public static PriceProperty GetPriceProperty()
        {
            lock (objpriceProperty)
            {
                if (priceProperty == null)
                {
                    priceProperty = new PriceProperty();
                }

                return priceProperty;
            }
        }
        public static void PricePropertyThread()
        {
            GetPriceProperty();
        }
        public static DateProperty GetDateProperty()
        {
            lock (objdateProperty)
            {
                if (dateProperty == null)
                {
                    dateProperty = new DateProperty();
                }

                return dateProperty;
            }
        }
        public static void DatePropertyThread()
        {
            GetDateProperty();
        }
        public static TimeProperty GetTimeProperty()
        {
            lock (objtimeProperty)
            {
                if (timeProperty == null)
                {
                    timeProperty = new TimeProperty();
                }

                return timeProperty;
            }
        }
        public static void TimePropertyThread()
        {
            GetTimeProperty();
        }
        public static ImageProperty GetImageProperty()
        {
            // Image, price, date and the other controls each follow the same rule: one instance
            // per control, built once under its own lock.
            lock (objimageProperty)
            {
                if (imageProperty == null)
                {
                    imageProperty = new ImageProperty();
                }

                return imageProperty;
            }
        }
        public static void ImagePropertyThread()
        {
            GetImageProperty();
        }
        public static PresetNoProperty GetPresetNoProperty()
        {
            lock (objpresetNoProperty)
            {
                if (presetNoProperty == null)
                {
                    presetNoProperty = new PresetNoProperty();
                }

                return presetNoProperty;
            }
        }
        public static void PresetNoPropertyThread()
        {
            GetPresetNoProperty();
        }
        public static CounterProperty GetCounterProperty()
        {
            lock (objcounterProperty)
            {
                if (counterProperty == null)
                {
                    counterProperty = new CounterProperty();
                }

                return counterProperty;
            }
        }
        public static void CounterPropertyThread()
        {
            GetCounterProperty();
        }
        public static TaxProperty GetTaxProperty()
        {
            lock (objtaxProperty)
            {
                if (taxProperty == null)
                {
                    taxProperty = new TaxProperty();
                }

                return taxProperty;
            }
        }
        public static void TaxPropertyThread()
        {
            GetTaxProperty();
        }
        public static RectangleProperty GetRectangleProperty()
        {
            lock (objrectangleProperty)
            {
                if (rectangleProperty == null)
                {
                    rectangleProperty = new RectangleProperty();
                }

                return rectangleProperty;
            }
        }
        public static void RectanglePropertyThread()
        {
            GetRectangleProperty();
        }
        public static DiscSubProperty GetDiscSubProperty()
        {
            lock (objdiscSubProperty)
            {
                if (discSubProperty == null)
                {
                    discSubProperty = new DiscSubProperty();
                }

                return discSubProperty;
            }
        }
        public static void DiscSubPropertyThread()
        {
            GetDiscSubProperty();
        }
        public static DiscPriceProperty GetDiscPriceProperty()
        {
            lock (objdiscPriceProperty)
            {
                if (discPriceProperty == null)
                {
                    discPriceProperty = new DiscPriceProperty();
                }

                return discPriceProperty;
            }
        }
        public static void DiscPricePropertyThread()
        {
            GetDiscPriceProperty();
        }
        public static DiscBarcodeProperty GetDiscBarcodeProperty()
        {
            lock (objdiscBarcodeProperty)
            {
                if (discBarcodeProperty == null)
                {
                    discBarcodeProperty = new DiscBarcodeProperty();
                }

                return discBarcodeProperty;
            }
        }
        public static void DiscBarcodePropertyThread()
        {
            GetDiscBarcodeProperty();
        }
        public static DiscUserProperty GetDiscUserProperty()
        {
            lock (objdiscUserProperty)
            {
                if (discUserProperty == null)
                {
                    discUserProperty = new DiscUserProperty();
                }

                return discUserProperty;
            }
        }
        public static void DiscUserPropertyThread()
        {
            GetDiscUserProperty();
        }
        /// <summary>
        /// Starts sixteen threads, one per control, and keeps no reference to any of them; WaitAll
        /// or the Get methods are the way to wait for their results.
        /// </summary>
        public static void CreateAllControl()
        {
            Thread thread;
            // The thread variable is reused for each start. New threads are foreground threads by
            // default, so the process does not exit before each constructor returns.
            thread = new Thread(ChildLayoutPropertyThread);
            thread.Start();
            thread = new Thread(TextPropertyThread);
            thread.Start();
            thread = new Thread(BarcodePropertyThread);
            thread.Start();
            thread = new Thread(LinePropertyThread);
            thread.Start();
            thread = new Thread(PricePropertyThread);
            thread.Start();
            thread = new Thread(DatePropertyThread);
            thread.Start();
            thread = new Thread(TimePropertyThread);
            thread.Start();
            thread = new Thread(ImagePropertyThread);
            thread.Start();
            thread = new Thread(PresetNoPropertyThread);
            thread.Start();
            thread = new Thread(CounterPropertyThread);
            thread.Start();
            thread = new Thread(TaxPropertyThread);
            thread.Start();
            thread = new Thread(RectanglePropertyThread);
            thread.Start();
            thread = new Thread(DiscSubPropertyThread);
            thread.Start();
            thread = new Thread(DiscPricePropertyThread);
            thread.Start();
            thread = new Thread(DiscBarcodePropertyThread);
            thread.Start();
            thread = new Thread(DiscUserPropertyThread);
            thread.Start();
        }
    }
}
