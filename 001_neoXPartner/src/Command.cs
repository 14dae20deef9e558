/*
 * Builds the byte frames sent to the printer and splits the frames it sends back. Every command
 * passes through the main GetData overload, which puts a UTF-8 command name and its arguments
 * between STX and ETX. Each argument is preceded by US; binary arguments also carry BN and a
 * length. GetDataFromRtnData reads that same layout back into text and byte lists. OnlinePrint
 * turns an OnlinePrintJob into print-setting, label and extension blocks, one or more page blocks
 * per job page, and a job-end byte, and OnlinePrintCommand.MakePrintData puts a job header with
 * each block's size in front before framing everything as the "OnlinePrint" command. The remaining
 * public methods each frame one named command, some with a text or byte payload.
 */
namespace neoXPartner
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// 通信コマンド
    /// </summary>
    public static class Command
    {
        #region 文字

        /// <summary>
        /// 文字列スタート
        /// </summary>
        public const Byte STX = 0x02;

        /// <summary>
        /// 文字列終了
        /// </summary>
        public const Byte ETX = 0x03;

        /// <summary>
        /// Tab(^i)区切り記号
        /// </summary>
        public const Byte TAB = 0x09;

        /// <summary>
        /// エスケープ（^3）
        /// </summary>
        public const Byte ESC = 0x1B;

        /// <summary>
        /// ユニットセパレート（^_）
        /// </summary>
        public const Byte US = 0x1F;

        /// <summary>
        /// （^Z）
        /// </summary>
        public const Byte BN = 0x1A;

        /// <summary>
        /// （^])
        /// </summary>
        public const byte GS = 0x1D;

        //--------------------------------------------------------------------------

        /// <summary>
        /// 改行
        /// </summary>
        public const Byte CR = 0x0D;

        /// <summary>
        /// 改行
        /// </summary>
        public const Byte LF = 0x0A;

        /// <summary>
        /// 文字列スタート（文字）
        /// </summary>
        public const Char STXC = '\u0002';

        /// <summary>
        /// 文字列終了（文字）
        /// </summary>
        public const Char ETXC = '\u0003';

        /// <summary>
        /// CRLF
        /// </summary>
        public const String CRLF = "\r\n";

        /// <summary>
        /// 改行（文字）
        /// </summary>
        public const Char CRC = '\r';

        /// <summary>
        /// 改行（文字）
        /// </summary>
        public const Char CLF = '\n';

        /// <summary>
        /// Tab（文字）
        /// </summary>
        public const Char TABC = '\t';

        /// <summary>
        /// エスケープ（文字）
        /// </summary>
        public const Char ESCC = '\u001B';

        /// <summary>
        /// ユニットセパレート（文字）
        /// </summary>
        public const Char USC = '\u001F';

        /// <summary>
        /// （^]）（文字）
        /// </summary>
        public const Char GSC = '\u001D';

        /// <summary>
        /// （^Z）（文字）
        /// </summary>
        public const Char BNC = '\u001A';
        #endregion


        #region 通常参照

        /// <summary>
        /// データをプリントする
        /// </summary>
        /// <param name="file">ファイルデータ</param>
        /// <returns></returns>
        public static byte[] SendAllData(byte[] file)
        {
            // The file travels as one binary argument, so the frame is STX, "DownloadData", US,
            // BN, the file length, the file bytes and ETX. A null or empty file adds no argument,
            // leaving only the command name.
            var dataToSend = GetData("DownloadData", new byte[][] { file });
            return dataToSend;
        }

        #endregion

        #region プリント

        /// <summary>
        /// Assembles one online print job from job.clyt and job.pages. The order of steps matters:
        /// the label's dot sizes are refreshed before heights and widths are read, print settings
        /// may be overwritten before the print-setting block is built, and the page loop runs
        /// before the page header and footer sizes and the total page count go into the job header.
        /// </summary>
        public static byte[] OnlinePrint(OnlinePrintJob job)
        {
            ChildLayout cl = job.clyt;
            List<byte[]> pages = new List<byte[]>();
            // Each of these blocks is built once per job, and MakePrintData writes them in a fixed
            // order around the page blocks.
            var printSetting = null as byte[];
            var label = null as byte[];
            var ex = null as byte[];
            var jobEnd = null as byte[];
            uint heightD = 0;
            // These two sizes are filled only by the MakePage overload with out parameters after
            // the page loop, and are then written into the job header.
            uint pageHeaderSize = 0;
            uint pageFooterSize = 0;

            //サイズ取得
            PartnerLabel partnerLabel = cl.GetLabel();
            // The return value is not used. Per the existing note, this call refreshes the size
            // information, and heightD, widthD and gapD are read from partnerLabel only after it.
            partnerLabel.GetLabelDot(0);//サイズ情報更新

            // When the job asks for the common setting, the static OnlinePrintSetting peel and cut
            // types overwrite those in cl.printSetting. The change stays on the layout after this
            // job, not just for this call.
            if (job.isUseCommomSetting)
            {
                //指定の印刷設定をセットする
                cl.printSetting.peelType = OnlinePrintSetting.peelOffType;
                cl.printSetting.cutType = OnlinePrintSetting.cutType;
            }

            #region プリントセッティング
            // A label flagged isForbidCut sends 1; any other label sends 0.
            byte isForbidCut = partnerLabel.label.isForbidCut ? (byte)1 : (byte)0;
            // Arguments fill MakePrintSetting by position. isForbidCut lands in cutPrintMode,
            // peelType in peelWait and cutType in cutWait. The three trailing 1s set
            // endPrintImageDisable, labelWidthCheckDisable and labelTypeCheckDisable.
            printSetting = OnlinePrintCommand.MakePrintSetting(
                                                               OnlinePrintCommand.PeelOffPrintMode //PeelOffPrintMode
                                                             , isForbidCut  //切取りなし（ハサミ除外機能）
                                                                            //peelOffMode(1byte): 0=takeup 1=EXhasami
                                                                            //cutPrintMode(1byte): 0=Auto 1=TearOff
                                                             , ((byte)cl.printSetting.peelType)
                                                             , ((byte)cl.printSetting.cutType)
                                                             , (byte)1, (byte)1, (byte)1
                                                             );
            #endregion

            #region 濃度
            // Millimetre settings are multiplied by 11.8, the same factor as MainConst.PixPerMm,
            // and rounded up to whole dots. For example, a mark location of 2.5 gives 29.5 and is
            // sent as 30.
            UInt16 labelMarkLocation = (UInt16)Math.Ceiling(partnerLabel.label.markLocation * 11.8f);//label setting value 

            // The tear-off, peel-off and cut adjustments use the same rounding. An adjustment of
            // 1.0 becomes 11.8 and is sent as 12.
            UInt16 labelTearOffPosAdjust = (UInt16)Math.Ceiling(partnerLabel.label.tearOffPosAdjust * 11.8f);//ticket setting value
            UInt16 labelPeelOffPosAdjust = (UInt16)Math.Ceiling(partnerLabel.label.peelOffPosAdjust * 11.8f);//ticket setting value
            UInt16 labelCutPosAdjust = (UInt16)Math.Ceiling(partnerLabel.label.cutPosAdjust * 11.8f);//ticket setting value
            
            heightD = partnerLabel.heightD;
            // A free-size layout on Contiue paper sends a label height of 0, because in that mode
            // the page loop below gives each slice its own height. Every other case sends
            // partnerLabel.heightD.
            if (cl.header.isFreeSize && partnerLabel.label.labelType == LabelType.Contiue)
            {
                heightD = 0; 
            }
            
            // The head position adjustment is rounded up from millimetres times 11.8 in the same
            // way.
            UInt16 labelPostAdjust = (UInt16)Math.Ceiling(partnerLabel.label.printPosAdjust * 11.8f);//ticket setting value
            // Arguments follow MakeLabel's parameter order. The dot sizes are narrowed to UInt16.
            // The cut tear-off size and all four peel-off density and sensitivity fields are sent
            // as 0. checkNoLabelWithPaper goes into the isNotCheckNoLabelWithPaper slot.
            label = OnlinePrintCommand.MakeLabel((byte)partnerLabel.label.labelType,
                                                     (UInt16)heightD,
                                                     (UInt16)partnerLabel.widthD,
                                                     (UInt16)partnerLabel.gapD,
                                                     labelMarkLocation,
                                                     labelPostAdjust,
                                                     labelTearOffPosAdjust,
                                                     labelPeelOffPosAdjust,
                                                     labelCutPosAdjust,
                                                     (UInt16)0, // CutTearOffSize
                                                     partnerLabel.label.markDCP,
                                                     partnerLabel.label.gapDCP,
                                                     partnerLabel.label.markSensitivity,
                                                     partnerLabel.label.gapSensitivity, // GAP Sense
                                                     0, // PeelOffDCP
                                                     0, // PeelOffPaperDCP
                                                     0, // peelOffSens
                                                     0, // peelOffPaperSens
                                                     partnerLabel.label.printSpeedAC,
                                                     partnerLabel.label.printSpeedDC,
                                                     partnerLabel.label.printDark,
                                                     partnerLabel.label.checkNoLabelWithPaper
                                                    );
            #endregion

            #region 補足
            // The extension block has no fields written into it, but MakePrintData still uses its
            // length for the job header.
            ex = OnlinePrintCommand.MakeEx();
            #endregion

            #region 処理
            // Each job page adds one, two, several or no page blocks to pages, depending on test
            // mode, free size and the two-page setting, so pages.Count need not equal
            // job.pages.Count.
            foreach (OnlinePrintPage clp in job.pages)
            {
                // Test data is built only for fixed-size layouts. A free-size page flagged
                // isPrintTest falls through to the normal branch and prints as regular data.
                if (clp.isPrintTest && !cl.header.isFreeSize)
                {
                    var onlinePrintData = cl.MakeOnlinePrintTestData(clp.presetData, clp.additionalData, clp.pageIndex, clp.totalPage, clp.discountGroup);
                    float height = cl.GetHeightD();
                    // All rendered test data goes out as one block marked ISTEST, with
                    // cl.GetHeightD() truncated to UInt16 as the page height.
                    byte[] page = OnlinePrintCommand.MakePage(OnlinePrintCommand.PAGEHEADER_JOBCONTINUE //jobEnd (1byte)
                                                            , OnlinePrintCommand.PAGEHEADER_ISTEST //test (1byte)
                                                            , (UInt16)clp.printPages //page (2byte)
                                                            , (UInt16)clp.cut1 //cutType
                                                            , (UInt16)height //pageSize (2byte)
                                                            , onlinePrintData
                                                            );

                    pages.Add(page);
                }
                else
                {
                    // Regular pages are rendered with the same preset, additional data, page
                    // index, total and discount group that the test branch uses.
                    var onlinePrintData = cl.MakeOnlinePrintData(clp.presetData, clp.additionalData, clp.pageIndex, clp.totalPage, clp.discountGroup);

                    //ログ記録用に動的情報を保存しておく
                    clp.onlinePrintLogData.Clear();
                    // The copy is taken right after MakeOnlinePrintData for this page, so each
                    // OnlinePrintPage keeps the entries cl held at that moment. ToList supplies a
                    // List so that ForEach can be called.
                    cl.onlinePrintLogData.ToList().ForEach(x => { clp.onlinePrintLogData[x.Key] = x.Value; });

                    // This height is used by the fixed-size branches only; the free-size branch
                    // sets each page height from its slice's row count.
                    var height = cl.GetHeightD();
                    if (cl.header.isFreeSize)
                    {
                        // Working on a new list keeps the insert and reverse below from changing
                        // cl.freeSize.cutLineLoc.
                        List<int> lineLocs = new List<int>(cl.freeSize.cutLineLoc);

                        //0番目を追加
                        lineLocs.Insert(0, 0);

                        //回転補正
                        if (cl.printSetting.pageDir == PageDir.Dir180)
                        {
                            // After reversal, slices come out from the far end first, and Min and
                            // Max below keep each slice's start below its end. For boundaries [0,
                            // 200, 500], Dir0 gives rows 0-200 then 200-500, while Dir180 gives
                            // rows 200-500 then 0-200.
                            lineLocs.Reverse();
                        }

                        // With no cut locations, the list holds only the inserted 0, so this job
                        // page adds no page block.
                        if (lineLocs.Count >= 2)
                        {
                            // Each raster row is the width in dots rounded up to whole bytes. A
                            // width of 450 dots gives (450 + 7) / 8 = 57 bytes per row.
                            var bytesInLine = (cl.GetWidthD() + 8 - 1) / 8;
                            for (int i = 0; i < (lineLocs.Count - 1); i++)
                            {
                                var s = Math.Min(lineLocs[i], lineLocs[i + 1]);
                                var e = Math.Max(lineLocs[i], lineLocs[i + 1]);

                                byte[] pageData;
                                // Rows s to e become a byte range. At 57 bytes per row, rows
                                // 200-500 start at offset 11400 and span 17100 bytes. Rows beyond
                                // the largest cut location fall in no slice.
                                using (var pb = PartnerBuffer.MakeAPartnerBuffer(onlinePrintData, s * bytesInLine, (e - s) * bytesInLine))
                                    pageData = pb.ReadByteArray();

                                // Each slice is a separate non-test page block, and its page
                                // height is its row count, e - s.
                                byte[] page2 = OnlinePrintCommand.MakePage(OnlinePrintCommand.PAGEHEADER_JOBCONTINUE //jobEnd (1byte)
                                                                          , OnlinePrintCommand.PAGEHEADER_ISNOTTEST //test (1byte)
                                                                          , (UInt16)clp.printPages //page (2byte)
                                                                          , (UInt16)clp.cut1 //cutType
                                                                          , (UInt16)(e - s) //pageSize (2byte)
                                                                          , pageData
                                                                          );

                                pages.Add(page2);
                            }
                        }
                    }
                    else
                    {
                        //背面印刷用二連券
                        if (cl.header.isTowPages)
                        {
                            byte[] pageA = null;
                            byte[] pageB = null;

                            // The rendered data is split into two halves by byte count. With an
                            // odd length such as 1001, both halves take 500 bytes, starting at 0
                            // and at 500, and the last byte is not sent.
                            var len = onlinePrintData.Length;
                            // At Dir0 the first half is page A and the second half is page B; at
                            // any other direction the halves swap. Page A is always written first.
                            if (cl.printSetting.pageDir == PageDir.Dir0)
                            {
                                using (var pb = PartnerBuffer.MakeAPartnerBuffer(onlinePrintData, onlinePrintData.Length / 2, len / 2))
                                    pageB = pb.ReadByteArray();

                                using (var pb = PartnerBuffer.MakeAPartnerBuffer(onlinePrintData, 0, len / 2))
                                    pageA = pb.ReadByteArray();
                            }
                            else
                            {
                                using (var pb = PartnerBuffer.MakeAPartnerBuffer(onlinePrintData, onlinePrintData.Length / 2, len / 2))
                                    pageA = pb.ReadByteArray();

                                using (var pb = PartnerBuffer.MakeAPartnerBuffer(onlinePrintData, 0, len / 2))
                                    pageB = pb.ReadByteArray();
                            }

                            // Each half is sent with half the layout height, truncated to UInt16
                            // after the division; a height of 801 dots gives 400.
                            var pageAB = OnlinePrintCommand.MakePage(OnlinePrintCommand.PAGEHEADER_JOBCONTINUE //jobEnd (1byte)
                                                                         , OnlinePrintCommand.PAGEHEADER_ISNOTTEST //test (1byte)
                                                                         , (UInt16)clp.printPages //page (2byte)
                                                                         , (UInt16)clp.cut1 //cutType
                                                                         , (UInt16)(height / 2f) //pageSize (2byte)
                                                                         , pageA
                                                                         );
                            pages.Add(pageAB);

                            // Page B uses cut2 instead of cut1, so the cut after the second half
                            // can differ from the one after the first.
                            pageAB = OnlinePrintCommand.MakePage(OnlinePrintCommand.PAGEHEADER_JOBCONTINUE //jobEnd (1byte)
                                                                    , OnlinePrintCommand.PAGEHEADER_ISNOTTEST //test (1byte)
                                                                    , (UInt16)clp.printPages //page (2byte)
                                                                    , (UInt16)clp.cut2 //cutType
                                                                    , (UInt16)(height / 2f) //pageSize (2byte)
                                                                    , pageB
                                                                    );
                            pages.Add(pageAB);
                        }
                        else
                        {
                            // A single-page layout sends all its rendered data as one non-test
                            // block with cut1.
                            byte[] page = OnlinePrintCommand.MakePage(OnlinePrintCommand.PAGEHEADER_JOBCONTINUE //jobEnd (1byte)
                                                                         , OnlinePrintCommand.PAGEHEADER_ISNOTTEST //test (1byte)
                                                                         , (UInt16)clp.printPages //page (2byte)
                                                                         , (UInt16)clp.cut1 //cutType
                                                                         , (UInt16)height //pageSize (2byte)
                                                                         , onlinePrintData
                                                                         );

                            pages.Add(page);
                        }
                    }
                }
            }

            var height2 = cl.GetHeightD();
            // This call is made for its out values. pageHeaderSize and pageFooterSize, taken from
            // a page with no data, are passed on to the job header, and the block itself is not
            // added to pages.
            var footer = OnlinePrintCommand.MakePage(OnlinePrintCommand.PAGEHEADER_JOBCONTINUE //jobEnd (1byte)
                                                    , OnlinePrintCommand.PAGEHEADER_ISNOTTEST //test (1byte)
                                                    , (UInt16)0 //page (2byte)
                                                    , (UInt16)2 //cutType
                                                    , (UInt16)height2 //pageSize (2byte)
                                                    , new byte[] { }
                                                    , out pageHeaderSize
                                                    , out pageFooterSize
                                                    );
            // The job-end block is appended after all page blocks by MakePrintData.
            jobEnd = OnlinePrintCommand.MakeJobEnd();

            #endregion

            #region ジョブデータ作製
            // PCOUNT comes from job.GetTotalPages(), not from pages.Count, and the two can differ
            // in the two-page and free-size modes.
            uint totalPages = (uint)job.GetTotalPages();
            // MakePrintData writes the blocks in this order: settings, label, extension, the pages
            // in list order, then the job end.
            var data = OnlinePrintCommand.MakePrintData(OnlinePrintCommand.JOBTYPE_PRINT //jobType(4byte)
                                                       , printSetting //printSetting (32byte)
                                                       , label //label (64byte)
                                                       , ex  //拡張情報 (32byte)
                                                       , pages //page (pageごと)
                                                       , pageHeaderSize
                                                       , pageFooterSize
                                                       , jobEnd  //ジョブ終了 (1byte)
                                                       , totalPages  //PCOUNT
                                                       );
            #endregion

            return data;
        }  

        /// <summary>
        ///コマンドだけのデータを取得する
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        private static byte[] GetData(string cmd)
        {
            // The single empty text argument is skipped by the main overload, so the frame holds
            // only STX, the command name and ETX.
            return GetData(cmd, new string[] { "" });
        }


        /// <summary>
        /// コマンドと文字データでByte配列データを取得する
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        private static byte[] GetData(string cmd, params string[] txtArgs)
        {
            // Each string becomes a text-only pair with no byte payload, in the order given.
            var args = new List<Tuple<string, Byte[]>>();
            foreach (var arg in txtArgs)
            {
                args.Add(new Tuple<string, Byte[]>(arg, null));
            }
            return GetData(cmd, args.ToArray());
        }

        /// <summary>
        /// コマンドと配列データでByte配列データを取得する
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        private static byte[] GetData(string cmd, params byte[][] dataArgs)
        {
            // Each byte array becomes a binary-only pair; null or empty arrays are dropped later
            // by the main overload.
            var args = new List<Tuple<string, Byte[]>>();
            foreach (var arg in dataArgs)
            {
                args.Add(new Tuple<string, Byte[]>(null, arg));
            }
            return GetData(cmd, args.ToArray());

        }

        /// <summary>
        ///コマンドと文字データ、配列データでByte配列データを取得する
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        private static byte[] GetData(string cmd, params Tuple<string, Byte[]>[] tupleArgs)
        {
            // The frame is STX, the UTF-8 command name, then for each pair an optional text field
            // (US and the UTF-8 text) and an optional binary field (US, BN, a length from WriteInt
            // and the bytes), closed by ETX. For example, GetData("SetCurrentOptions", "a=1")
            // gives STX, the command, US, "a=1", ETX.
            byte[] result = null;

            var pBuffer = PartnerBuffer.MakeAPartnerBuffer();

            pBuffer.WriteByte(Command.STX);

            result = Encoding.UTF8.GetBytes(cmd);
            pBuffer.WriteByteArray(result, false);

            foreach (var args in tupleArgs)
            {
                // Null and empty text add nothing to the frame. Non-empty text is written with no
                // escaping, so its bytes appear exactly as UTF-8 encodes them.
                if (!string.IsNullOrEmpty(args.Item1))
                {
                    pBuffer.WriteByte(Command.US);
                    result = Encoding.UTF8.GetBytes(args.Item1);
                    pBuffer.WriteByteArray(result, false);
                }

                // Binary data carries its own length, which lets a reader such as
                // GetDataFromRtnData take the bytes as they are even when they contain ETX or US.
                // A pair that has both text and bytes produces two fields.
                if (args.Item2 != null && args.Item2.Length > 0)
                {
                    pBuffer.WriteByte(Command.US);
                    pBuffer.WriteByte(Command.BN);
                    pBuffer.WriteInt(args.Item2.Length);
                    pBuffer.WriteByteArray(args.Item2, false);
                }
            }
            pBuffer.WriteByte(Command.ETX);

            // Rewinding makes ReadByteArray return the frame from its first byte, STX.
            pBuffer.Position = 0;
            result = pBuffer.ReadByteArray();
            pBuffer.Dispose();

            return result;
        }

        /// <summary>
        /// プリントジョブ
        /// </summary>
        public static class OnlinePrintCommand
        {
            /// <summary>
            /// オンラインプリントの起動
            /// </summary>
            public const byte PeelOffPrintMode = 0x00;

            /// <summary>
            /// Single-byte flag and field values for the print-setting and label blocks.
            /// </summary>
            public const byte CutPrintMode_Auto = 0x00;
            public const byte CutPrintMode_TearOff = 0x01;
            public const byte IsCheckLabelWidth = 0x01;
            public const byte IsCheckLabelType = 0x01;
            public const byte IsPrintImageWhenLabelEnd = 0x01;
            public const byte CutTearOffsize = 0x00;
            public const byte PeelOffDCP = 0x00;
            public const byte PeelOffPaperDCP = 0x00;
            public const byte PeelOffSens = 0x00;
            public const byte PeelOffPaperSens = 0x00;


            /// <summary>
            /// ジョブタイプ
            /// </summary>
            public const UInt32 JOBTYPE_PRINT = 0x00;

            /// <summary>
            /// ジョブタイプ
            /// </summary>
            public const UInt32 JOBTYPE_FEED = 0x01;

            /// <summary>
            /// ジョブタイプ
            /// </summary>
            public const UInt32 JOBTYPE_MARK = 0x02;

            /// <summary>
            /// ジョブタイプ
            /// </summary>
            public const UInt32 JOBTYPE_GAP = 0x03;


            /// <summary>
            /// ページヘッダーのジョブ終了状態
            /// </summary>
            public const byte PAGEHEADER_JOBEND = 0x00;

            /// <summary>
            /// ページヘッダーのジョブ終了状態
            /// </summary>
            public const byte PAGEHEADER_JOBCONTINUE = 0x01;

            /// <summary>
            /// ページヘッダーのテスト状態
            /// </summary>
            public const byte PAGEHEADER_ISTEST = 0x01;
            /// <summary>
            /// This value is written as the isTest byte of a page header. OnlinePrint uses
            /// ISNOTTEST for every block except fixed-size test pages.
            /// </summary>
            public const byte PAGEHEADER_ISNOTTEST = 0x00;

            /// <summary>
            /// オンラインプリント用のデータを作製
            /// </summary>
            /// <param name="jobType">ジョブタイプ</param>
            /// <param name="printSetting">プリントセッティングのバイナリ</param>
            /// <param name="label">ラベルのバイナリ</param>
            /// <param name="ex">拡張情報のバイナリ</param>
            /// <param name="pages">ページのバイナリ</param>
            /// <param name="jobEnd">ジョブ終了フッターのバイナリ</param>
            /// <param name="totalPages">プリント枚数</param>
            /// <returns></returns>
            public static byte[] MakePrintData(UInt32 jobType
                                              , byte[] printSetting
                                              , byte[] label
                                              , byte[] ex
                                              , List<byte[]> pages
                                              , UInt32 pageHeaderSize
                                              , UInt32 pageFooterSize
                                              , byte[] jobEnd
                                              , UInt32 totalPages)
            {
                byte[] result = null;

                // The job header records the length of each fixed block and of the job end; jobId
                // is always 1 here.
                var jobHeader = MakeJobHeader(1, jobType, (UInt32)printSetting.Length, (UInt32)label.Length, (UInt32)ex.Length, pageHeaderSize, pageFooterSize, (UInt32)jobEnd.Length, totalPages);

                PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
                pb.WriteByteArray(jobHeader, false);
                pb.WriteByteArray(printSetting, false);
                pb.WriteByteArray(label, false);
                pb.WriteByteArray(ex, false);
                // Page blocks are written back to back with nothing between them, and each one
                // carries its own body length in its header.
                foreach (byte[] page in pages)
                {
                    pb.WriteByteArray(page, false);
                }
                pb.WriteByteArray(jobEnd, false);

                // After rewinding, the whole job is read back and framed as the single binary
                // argument of the "OnlinePrint" command.
                pb.Position = 0;
                var buffer = pb.ReadByteArray();
                pb.Dispose();

                result = Command.GetData("OnlinePrint", new byte[][] { buffer });

                return result;
            }

            /// <summary>
            /// オンラインプリント用のジョブヘッダーを作製
            /// </summary>
            /// <param name="jobId">ジョブID</param>
            /// <param name="jobType">ジョブタイプ</param>
            /// <param name="printSettingSize">プリントセッティングのサイズ</param>
            /// <param name="labelSize">ラベルのサイズ</param>
            /// <param name="exSize">拡張情報サイズ</param>
            /// <param name="pageHeaderSize">ページヘッダーサイズ</param>
            /// <param name="pageFooterSize">ページフッターサイズ</param>
            /// <param name="jobEndSize">ジョブ終了サイズ</param>
            /// <param name="pages">ページ</param>
            /// <returns></returns>
            public static byte[] MakeJobHeader(UInt32 jobId
                                              , UInt32 jobType
                                              , UInt32 printSettingSize
                                              , UInt32 labelSize
                                              , UInt32 exSize
                                              , UInt32 pageHeaderSize
                                              , UInt32 pageFooterSize
                                              , UInt32 jobEndSize
                                              , UInt32 pages)
            {
                byte[] result = null;

                // Nine UInt32 values are written in this order: jobId, jobType, the print-setting,
                // label and extension sizes, the page header and footer sizes, jobEndSize and the
                // page count.
                var pb = PartnerBuffer.MakeAPartnerBuffer(128);
                pb.WriteUint(jobId);
                pb.WriteUint(jobType);
                pb.WriteUint(printSettingSize);
                pb.WriteUint(labelSize);
                pb.WriteUint(exSize);
                pb.WriteUint(pageHeaderSize);
                pb.WriteUint(pageFooterSize);
                pb.WriteUint(jobEndSize);
                pb.WriteUint(pages);

                result = pb.ReadByteArray();
                pb.Dispose();

                return result;
            }

            /// <summary>
            /// オンラインプリント用のプリントセッティング情報を作製
            /// </summary>
            /// <param name="peelOffPrintMode">pelling_Osae機能 ※未実装</param>
            /// <param name="cutPrintMode">カッター機能</param>
            /// <param name="peelWait">peeling wait timing off=0 on=1</param>
            /// <param name="cutWait">cutting wait timing off=0 on=1 </param>
            /// <param name="endPrintImageDisable">プリント終了時イメージ無視 off=0 on=1 </param>
            /// <param name="labelWidthCheckDisable">前回の印刷から幅に変化があったか無視 off=0 on=1 </param>
            /// <param name="labelTypeCheckDisable">前回の印刷からタイプに変化があったか無視 off=0 on=1</param>
            /// <returns></returns>
            public static byte[] MakePrintSetting(byte peelOffPrintMode
                                                  , byte cutPrintMode
                                                  , byte peelWait
                                                  , byte cutWait
                                                  , byte endPrintImageDisable
                                                  , byte labelWidthCheckDisable
                                                  , byte labelTypeCheckDisable)
            {
                byte[] result = null;

                // Seven single-byte flags are written in parameter order. The buffer is created
                // with 32, the print-setting block size noted at the MakePrintData call.
                var pb = PartnerBuffer.MakeAPartnerBuffer(32);
                pb.WriteByte(peelOffPrintMode);
                pb.WriteByte(cutPrintMode);
                pb.WriteByte(peelWait);
                pb.WriteByte(cutWait);
                pb.WriteByte(endPrintImageDisable);
                pb.WriteByte(labelWidthCheckDisable);
                pb.WriteByte(labelTypeCheckDisable);

                result = pb.ReadByteArray();
                pb.Dispose();

                return result;
            }

            /// <summary>
            /// オンラインプリント用のラベル情報を作製
            /// </summary>
            /// <param name="labelType">タイプ</param>
            /// <param name="height">高さ</param>
            /// <param name="width">幅</param>
            /// <param name="gap">gap</param>
            /// <param name="mark">スカシ</param>
            /// <param name="posAdjust">頭位置調整</param>
            /// <param name="tearOffsize">タイ位置調整</param>
            /// <param name="peelOffsize">剥取り位置調整 ※未実装</param>
            /// <param name="cutOffsize">カット位置調整</param>
            /// <param name="cutTearOffSize">カット後引き戻し  ※未実装</param>
            /// <param name="markDcp">濃度調整</param>
            /// <param name="gapDcp">濃度調整</param>
            /// <param name="markSens">感度調整</param>
            /// <param name="gapSens">感度調整</param>
            /// <param name="peelOffDcp"></param>
            /// <param name="peelOffPaperDCP">剥取り後残留紙　濃度調整</param>
            /// <param name="peelOffSens">剥取り感度       ※未実装</param>
            /// <param name="peelOffPaperSens">剥取り後残留紙　感度調整  ※未実装</param>
            /// <param name="ac">加速線形（印刷速度）</param>
            /// <param name="dc">減速線形</param>
            /// <param name="dark">濃度（印刷濃度）</param>
            /// <returns></returns>
            public static byte[] MakeLabel(UInt32 labelType
                                        , UInt16 height
                                        , UInt16 width
                                        , UInt16 gap
                                        , UInt16 mark
                                        , UInt16 posAdjust
                                        , UInt16 tearOffsize
                                        , UInt16 peelOffsize
                                        , UInt16 cutOffsize
                                        , UInt16 cutTearOffsize
                                        , byte markDcp
                                        , byte gapDcp
                                        , byte markSens
                                        , byte gapSens
                                        , byte peelOffDcp
                                        , byte peelOffPaperDCP
                                        , byte peelOffSens
                                        , byte peelOffPaperSens
                                        , byte ac
                                        , byte dc
                                        , byte dark
                                        , byte isNotCheckNoLabelWithPaper
                                        )
            {
                byte[] result = null;

                // labelType is written as UInt32, followed by nine UInt16 sizes and adjustments
                // and then twelve single bytes for densities, sensitivities, speeds, darkness and
                // the no-label check. The buffer is created with 64, the label block size noted at
                // the call site.
                var pb = PartnerBuffer.MakeAPartnerBuffer(64);
                pb.WriteUint(labelType);
                pb.WriteUshort(height);
                pb.WriteUshort(width);
                pb.WriteUshort(gap);
                pb.WriteUshort(mark);
                pb.WriteUshort(posAdjust);
                pb.WriteUshort(tearOffsize);
                pb.WriteUshort(peelOffsize);
                pb.WriteUshort(cutOffsize);
                pb.WriteUshort(cutTearOffsize);
                pb.WriteByte(markDcp);
                pb.WriteByte(gapDcp);
                pb.WriteByte(markSens);
                pb.WriteByte(gapSens);
                pb.WriteByte(peelOffDcp);
                pb.WriteByte(peelOffPaperDCP);
                pb.WriteByte(peelOffSens);
                pb.WriteByte(peelOffPaperSens);
                pb.WriteByte(ac);
                pb.WriteByte(dc);
                pb.WriteByte(dark);
                pb.WriteByte(isNotCheckNoLabelWithPaper);

                result = pb.ReadByteArray();
                pb.Dispose();

                return result;
            }

            /// <summary>
            /// オンラインプリント用の拡張情報を作製
            /// </summary>
            /// <returns></returns>
            public static byte[] MakeEx()
            {
                byte[] result = null;

                // Nothing is written into this buffer before it is read back.
                var pb = PartnerBuffer.MakeAPartnerBuffer(32);

                result = pb.ReadByteArray();
                pb.Dispose();

                return result;
            }

            /// <summary>
            /// オンラインプリント用のページバイナリを作製
            /// </summary>
            /// <param name="isEnd">ジョブの終了</param>
            /// <param name="isTest">テストプリント用のJob情報</param>
            /// <param name="page">ページ番号</param>
            /// <param name="cutType">カット方法</param>
            /// <param name="pageHeight">ページの高さ</param>
            /// <param name="pageData">ページのデータ</param>
            /// <returns></returns>
            public static byte[] MakePage(byte isEnd
                                         , byte isTest
                                         , UInt16 page
                                         , UInt16 cutType
                                         , UInt16 pageHeight
                                         , byte[] pageData
                                         )
            {
                byte[] result = null;

                // The body is pageData unchanged. The header is built after it because the header
                // records the body length.
                var pageBody = MakePageBody(pageData);
                var pageFooter = MakePageFooter();

                var pageHeader = MakePageHeader(isEnd, isTest, page, cutType, pageHeight, (UInt32)pageBody.Length);

                PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();

                pb.WriteByteArray(pageHeader, false);
                pb.WriteByteArray(pageBody, false);
                pb.WriteByteArray(pageFooter, false);

                result = pb.ReadByteArray();
                pb.Dispose();

                return result;
            }

            /// <summary>
            /// オンラインプリント用のページバイナリを作製
            /// </summary>
            /// <param name="isEnd">ジョブの終了</param>
            /// <param name="isTest">テストプリント用のJob情報</param>
            /// <param name="page">ページ番号</param>
            /// <param name="cutType">カット方法</param>
            /// <param name="pageHeight">ページの高さ</param>
            /// <param name="pageData">ページのデータ</param>
            /// <param name="pageHeaderSize"></param>
            /// <param name="pageFooterSize"></param>
            /// <returns></returns>
            public static byte[] MakePage(byte isEnd
                                       , byte isTest
                                       , UInt16 page
                                       , UInt16 cutType
                                       , UInt16 pageHeight
                                       , byte[] pageData
                                       , out UInt32 pageHeaderSize
                                       , out UInt32 pageFooterSize
                                       )
            {
                byte[] result = null;

                // This overload has the same layout as the one above and also reports the header
                // and footer lengths. Every header has the same fields whatever pageData holds,
                // which is why OnlinePrint can take these sizes from an empty page.
                var pb = pageData;
                var pageBody = MakePageBody(pb);
                var pageFooter = MakePageFooter();

                var pageHeader = MakePageHeader(isEnd, isTest, page, cutType, pageHeight, (UInt32)pageBody.Length);
                pageHeaderSize = (UInt32)pageHeader.Length;
                pageFooterSize = (UInt32)pageFooter.Length;

                PartnerBuffer pb2 = PartnerBuffer.MakeAPartnerBuffer();

                pb2.WriteByteArray(pageHeader, false);
                pb2.WriteByteArray(pageBody, false);
                pb2.WriteByteArray(pageFooter, false);

                result = pb2.ReadByteArray();
                pb2.Dispose();

                return result;
            }

            /// <summary>
            /// オンラインプリント用のページヘッダー
            /// </summary>
            /// <param name="isEnd">ジョブの終了</param>
            /// <param name="isTest">テストプリント用のJob情報</param>
            /// <param name="page">ページ番号</param>
            /// <param name="cutType">カット方法</param>
            /// <param name="pageHeight">ページの高さ</param>
            /// <param name="pageSize">ページの実際のデータ数</param>
            /// <returns></returns>
            public static byte[] MakePageHeader(byte isEnd
                                               , byte isTest
                                               , UInt16 page
                                               , UInt16 cutType
                                               , UInt16 pageHeight
                                               , UInt32 pageSize
                                               )
            {
                byte[] result = null;

                // Fields in order: isEnd, isTest, page as UInt16, cutType narrowed to one byte,
                // pageHeight as UInt16, and the body length as UInt32.
                var pb = PartnerBuffer.MakeAPartnerBuffer();
                pb.WriteByte(isEnd);
                pb.WriteByte(isTest);
                pb.WriteUshort(page);
                // Only the low 8 bits of cutType are written, so a value of 258 would go out as 2.
                pb.WriteByte((byte)cutType);
                pb.WriteUshort(pageHeight);
                pb.WriteUint(pageSize);

                result = pb.ReadByteArray();
                pb.Dispose();

                return result;
            }

            /// <summary>
            /// オンラインプリント用のページ本体
            /// </summary>
            /// <param name="data">biline/plurarity面で作製されたデータを利用</param>
            /// <returns></returns>
            public static byte[] MakePageBody(byte[] data)
            {
                // Returns the rendered data as it is; no per-page encoding is added.
                return data;
            }

            /// <summary>
            /// オンラインプリント用のページフッター
            /// </summary>
            /// <returns></returns>
            public static byte[] MakePageFooter()
            {
                byte[] result = null;

                // No footer fields are written, but the footer's length still reaches the job
                // header through MakePage's out parameter.
                var pb = PartnerBuffer.MakeAPartnerBuffer();

                result = pb.ReadByteArray();
                pb.Dispose();

                return result;
            }

            /// <summary>
            /// オンラインプリント用のジョブ終了情報
            /// </summary>
            /// <returns></returns>
            public static byte[] MakeJobEnd()
            {
                byte[] result = null;

                var pb = PartnerBuffer.MakeAPartnerBuffer();
                // The job-end block is a single 0 byte, and its length becomes jobEndSize in the
                // job header.
                pb.WriteByte(0);

                result = pb.ReadByteArray();
                pb.Dispose();

                return result;
            }
        }

        #endregion

        #region ファイル関係
        /// <summary>
        /// ファクトリ定義ファイルを書き込む
        /// </summary>
        /// <param name="optionTxt"></param>
        /// <returns></returns>
        public static byte[] SetFactoryOptions(String optionTxt)
        {
            String cmd = "SetFactoryOptions";
            // The option text is sent as one text argument: STX, command, US, UTF-8 text, ETX.
            // Empty or null text sends the command alone.
            return GetData(cmd, optionTxt);
        }

        /// <summary>
        /// ファクトリ定義ファイルを読み込む
        /// </summary>
        /// <returns></returns>
        public static byte[] GetFactoryOptions()
        {
            String cmd = "GetFactoryOptions";
            // This command is sent with no arguments, as STX, the command name and ETX.
            return GetData(cmd);
        }

        /// <summary>
        /// カレント定義ファイルを書き込む
        /// </summary>
        /// <param name="optionTxt"></param>
        /// <returns></returns>
        public static byte[] SetCurrentOptions(String optionTxt)
        {
            String cmd = "SetCurrentOptions";
            return GetData(cmd, optionTxt);
        }

        /// <summary>
        /// カレント定義ファイルを読み込む
        /// </summary>
        /// <returns></returns>
        public static byte[] GetCurrentOptions()
        {
            String cmd = "GetCurrentOptions";
            return GetData(cmd);
        }
        #endregion

        #region プリンタデータ関係
        /// <summary>
        /// 情報取得
        /// </summary>
        /// <returns></returns>
        public static byte[] GetSystemInfor()
        {
            String cmd = "GetInfo";
            return GetData(cmd);
        }

        /// <summary>
        /// 情報取得  
        /// </summary>
        /// <returns></returns>
        public static byte[] GetSystemAllInfor()
        {
            String cmd = "GetAllInfo";
            return GetData(cmd);
        }


        /// <summary>
        /// 上り側データの更新要求 発行元：カスタマイズソフト発行先：ファームウェア
        /// </summary>
        /// <returns></returns>
        public static byte[] UploadData()
        {
            String cmd = "UploadData";
            return GetData(cmd);
        }

        /// <summary>
        /// ログを取得する
        /// </summary>
        /// <returns></returns>
        public static byte[] ReadLogs()
        {
            String cmd = "ReadLogs";
            return GetData(cmd);
        }

        /// <summary>
        /// 保守ログを取得する
        /// </summary>
        /// <returns></returns>
        public static byte[] ReadMaintLogs()
        {
            // The command string sent is "GetMaintLogs", which differs from this method's name.
            String cmd = "GetMaintLogs";
            return GetData(cmd);
        }

        /// <summary>
        /// 保守ログ情報を保存する
        /// </summary>
        /// <param name="log_Bytes"></param>
        /// <returns></returns>
        public static byte[] AddMaintLog(byte[] log_Bytes)
        {
            // The log bytes are sent as one binary argument. A null or empty array leaves only the
            // command name in the frame.
            var result = GetData("AddMaintLog", log_Bytes);
            return result;
        }

        /// <summary>
        /// ログを消去する
        /// </summary>
        /// <returns></returns>
        public static byte[] ClearLogs()
        {
            String cmd = "ClearLogs";
            return GetData(cmd);
        }

        /// <summary>
        /// 通信の返事からテキストと配列を分ける
        /// </summary>
        /// <param name="rstData"></param>
        /// <param name="txt"></param>
        /// <param name="data"></param>
        public static void GetDataFromRtnData(byte[] rstData, out List<String> txt, out List<byte[]> data)
        {
            // Both outputs stay null unless the reply parses all the way to ETX, so a malformed
            // reply can be told apart from a valid reply with no fields, which gives two empty
            // lists.
            txt = null;
            data = null;

            if (rstData == null) return;

            List<String> txts = new List<String>();
            List<byte[]> datas = new List<byte[]>();
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(rstData);

            try
            {
                // The reply must start with STX; an empty array or any other first byte ends
                // parsing with null outputs.
                if (pb.Position >= pb.Length) throw new Exception();
                {
                    Byte cmd = pb.ReadByte();
                    if (cmd != Command.STX)
                    {
                        throw new Exception();
                    }
                }

                // Bytes that are neither US nor ETX are passed over, which is how the command name
                // after STX is skipped. For example, STX 'O' 'K' US 'a' ETX yields txt ["a"] and
                // an empty data list.
                while (true)
                {
                    if (pb.Position >= pb.Length) throw new Exception();
                    {
                        Byte cmd = pb.ReadByte();
                        if (cmd == Command.ETX)
                        {
                            break;
                        }
                        else if (cmd == US)
                        {
                            if (pb.Position >= pb.Length) throw new Exception();
                            {
                                cmd = pb.ReadByte();
                                // A BN directly after US marks a binary field. Its 4-byte length
                                // is checked against the remaining bytes, so a negative or
                                // too-long length fails the whole parse.
                                if (cmd == Command.BN)
                                {
                                    if (pb.Position + 4 > pb.Length) throw new Exception();
                                    Int32 len = pb.ReadInt();

                                    if (len < 0 || pb.Position + len > pb.Length) throw new Exception();
                                    Byte[] bytes = pb.ReadByteArray(len, false);
                                    datas.Add(bytes);
                                }
                                else
                                {
                                    // Any other byte after US starts a text field that runs up to
                                    // the next US or ETX. US followed directly by ETX gives an
                                    // empty string. A text field whose first byte is BN is taken
                                    // as binary.
                                    List<Byte> buff = new List<Byte>();
                                    while (cmd != Command.ETX && cmd != Command.US)
                                    {
                                        buff.Add(cmd);
                                        if (pb.Position >= pb.Length) throw new Exception();
                                        cmd = pb.ReadByte();
                                    }
                                    txts.Add(Encoding.UTF8.GetString(buff.ToArray()));
                                    // Stepping back one byte lets the outer loop read the US or
                                    // ETX that ended the text and treat it as the next field or
                                    // the end.
                                    pb.Position -= 1;
                                }
                            }
                        }
                    }
                }

                txt = txts;
                data = datas;
            }
            catch (Exception)
            {
            }

            // The buffer is disposed after both a successful and a failed parse.
            pb.Dispose();
        }
        #endregion
    }
    
}
