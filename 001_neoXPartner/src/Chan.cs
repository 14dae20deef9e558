/*
 * A blocking queue with a capacity that writer and reader threads share. Enqueue adds under
 * lock(queue) and waits on mreE while isEnableEnqueue is false. Dequeue waits on mreD while the
 * queue is empty, and each Dequeue call re-enables Enqueue unless the channel is closed. Waiting
 * and signalling use separate lock objects (lockME1 and lockME4 around WaitOne, lockME2 and
 * lockME3 around Set), so a Set never queues behind a thread parked in WaitOne. Close wakes all
 * waiters, then disposes both events and sets them to null, which is why every later use checks
 * for null.
 */
using System.Collections.Generic;
using System.Collections;
using System.Threading;

namespace neoXPartner
{
    /// <summary>Channel</summary>
    public class Chan<T>
    {
        /// <summary>Queue</summary>
        Queue<T> queue = new Queue<T>();
        /// <summary>Closedフラグ</summary>
        bool isClosed = false;
        /// <summary>容量</summary>
        int capacity = 0;
        /// <summary>Dequeue用のManualResetEvent</summary>
        ManualResetEvent mreD = new ManualResetEvent(false);
        /// <summary>Enqueue用のManualResetEvent</summary>
        ManualResetEvent mreE = new ManualResetEvent(false);
        /// <summary>mreDをlockするオブジェクト</summary>
        object lockME1 = new object();
        /// <summary>mreEをlockするオブジェクト</summary>
        object lockME2 = new object();
        /// <summary>mreDをlockするオブジェクト</summary>
        object lockME3 = new object();
        /// <summary>mreEをlockするオブジェクト</summary>
        object lockME4 = new object();

        /// <summary>EnqueueせせることができるかのフラグをEnqueueとDequeueで共有する</summary>
        bool isEnableEnqueue = true;

        /// <summary>Closedフラグ取得</summary>
        public bool IsClosed
        {
            get { return isClosed; }
        }

        /// <summary>キャパシティを取得</summary>
        public int Capacity
        {
            get { return capacity; }
        }

        /// <summary>現在の容量</summary>
        public int size { get { return queue.Count; } }

        /// <summary>コンストラクタ</summary>
        /// <param name="cap">設定したい容量</param>
        public Chan(uint cap = 0)
        {
            // A capacity of 0 starts with Enqueue disabled, so a writer waits until a Dequeue call
            // enables it. The first item added then disables it again, because 1 < 0 is false.
            capacity = (int)cap;
            if (!(capacity > 0))
            {
                isEnableEnqueue = false;
            }
        }


        /// <summary>Dequeue</summary>
        /// <returns>データキュー</returns>
        public T Dequeue()
        {
            // Stays default(T) if the loop ends because the channel is closed and the queue is
            // empty. Before any item is taken, Enqueue is re-enabled (unless closed) and the
            // writer waiting on mreE is woken.
            T res = default(T);
            //GetValue を許可
            isEnableEnqueue = !isClosed;
            //Put可能待機状態解除
            lock (lockME2)
            {
                // mreE is null once Close has run, so the check skips signalling instead of
                // failing.
                if (mreE != null)
                    mreE.Set();
            }

            while (true)
            {
                //キューにデータがなく、かつキューがクローズしていない場合
                if (!(size > 0))
                {
                    //クローズならば終了
                    //(あと残りのデータを Dequeue)
                    if (isClosed)
                    {
                        // This branch is reached only when the queue is empty, so items still
                        // queued at Close are handed out before readers start getting default(T).
                        break;
                    }
                    //キューにデータが詰まるまで待機
                    lock (lockME1)
                    {
                        // isClosed is checked again inside the lock so a reader does not start
                        // waiting after Close. Reset right after WaitOne re-arms the event, so the
                        // next empty-queue pass blocks again.
                        if (mreD != null && !isClosed)
                        {
                            mreD.WaitOne();
                            mreD.Reset();
                        }
                    }
                }
                else
                {
                    //現在の容量や、キュー番構造体などからGetValueできるかどうか判断する
                    lock (queue)
                    {
                        // Enqueue adds under the same lock(queue), so the two never touch the
                        // Queue<T> at the same time.
                        res = queue.Dequeue();
                    }
                    //PutValueできるかを判断する
                    //SetValueはいつでも呼び出されるので、
                    //ManualResetEventは常に解除しておく
                    lock (lockME2)
                    {
                        //PutValue を許可
                        //Put可能待機状態解除
                        if (mreE != null)
                            mreE.Set();
                    }
                    //データを取得してから終了
                    break;
                }
            }

            //取得したデータを返却
            return res;
        }

        /// <summary>Enqueue</summary>
        /// <param name="obj">追加するオブジェクト</param>
        /// <returns>Add処理が成功したか</returns>
        public bool Enqueue(T obj)
        {
            //クローズだったらfalse
            if (isClosed)
                return false;

            while (true)
            {
                //PutValue可能な場合
                if (isEnableEnqueue)
                {
                    //Val変数に値を書き込む前に、
                    //現在の容量をチェックし、
                    //GetValueが可能であれば、
                    //DA1とDA2を解除しておく
                    bool f;
                    lock (queue)
                    {
                        // f is true only when this item lands in an empty queue, the one case
                        // where a reader may be blocked on mreD. Example with capacity 2: the
                        // first item gives f true and size 1 < 2 keeps Enqueue on; after the
                        // second item size 2 is not < 2, so later writers wait.
                        f = size <= 0;
                        //Val変数に値を書き込む
                        queue.Enqueue(obj);
                        //現在の容量をチェックし、
                        if (!(size < capacity))
                        {
                            //容量いっぱいの場合
                            //PutValue を許可しない(容量0なら常に入る)
                            isEnableEnqueue = false;
                        }
                    }
                    //容量がなかった場合
                    if (f)
                    {
                        //PutValueが可能で、GetValueて不可能だった。
                        //ということは、可能にすべきなので、GetValue可能待機状態解除
                        lock (lockME3)
                        {
                            if (mreD != null)
                                mreD.Set();
                        }
                    }
                    break;
                }
                else
                {
                    //PutValueが不可能な場合のみ、
                    //閉じた状態かチェック
                    if (isClosed)
                        return false;
                    //PutValueが可能になるまで待機
                    lock (lockME4)
                    {
                        // Waits until a Dequeue call or Close sets mreE, then loops to recheck
                        // isEnableEnqueue and isClosed.
                        if (mreE != null)
                        {
                            //ここでResetするのは危ない
                            //ResetとGetValueの間にPutValueが呼ばれるとデータが失われる
                            mreE.WaitOne();
                            mreE.Reset();
                        }
                    }
                }
            }

            return true;
        }


        /// <summary>Close</summary>
        public void Close()
        {
            // Setting isClosed first means woken waiters see the closed state: readers exit once
            // the queue is empty, and writers that are still disabled return false.
            isClosed = true;
            //キュー待ちのDequeueを解放するためにSetする

            //Resetすると引数に待ったまま解放されなくなるので、待つのはやめる

            //Dequeue待機中のDequeue全解放
            mreD.Set();
            //Enqueue待機中のEnqueue全解放
            mreE.Set();

            //DA・DBでclose()呼出後に脱出しない可能性有り

            lock (lockME1)
            {
                // Taking all four locks in the order 1 to 4 makes disposal wait until no thread is
                // inside any of the wait or signal blocks.
                lock (lockME2)
                {
                    lock (lockME3)
                    {
                        lock (lockME4)
                        {
                            //ManualResetEventを解放する
                            mreD.Close();
                            mreD.Dispose();
                            mreD = null;

                            mreE.Close();
                            mreE.Dispose();
                            mreE = null;
                        }
                    }
                }
            }
            return;
        }
    }




}
