/*
 * Converts folders of Shift_JIS XML documents into UTF-8 HTML pages, using stylesheet files that
 * XsltResourceManager supplies from a key and IV when the convert button is pressed.
 * executeBtn_Click checks both folder paths. It then hands either the chosen folder or each of its
 * direct subfolders to a processing method. That method picks a stylesheet per document from its
 * document code, calls TransformXmlToHtml, copies the remaining non-XML files beside the output,
 * and removes the output folder if nothing converted. TransformXmlToHtml fills its stylesheet
 * parameters through three small XML lookups. On load the form restores saved paths and shows the
 * trial or license state, which also decides whether bulk mode is offered.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Xsl;
using System.Xml;


namespace PlatConverter
{
    public partial class mainForm : Form
    {
        /// <summary>
        /// Window title as set by the designer, captured on load before any trial prefix is added
        /// so the licensed branch can restore it.
        /// </summary>
        private string _originalTitle = "";


        // ウィンドウ移動用のWin32 API定義
        [DllImport("user32.dll")]
        private static extern bool ReleaseCapture();

        /// <summary>
        /// Used with ReleaseCapture to hand a mouse press to the system as if it hit the title bar,
        /// which starts the normal window-move loop.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        /// <summary>
        /// Message and hit-test codes for that trick; HTCAPTION is also reused by WndProc as its
        /// replacement hit-test result.
        /// </summary>
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int HTCAPTION = 0x2;

        /// <summary>
        /// InitializeComponent must run before anything touches the controls; mainForm_Load reads
        /// and sets them afterwards.
        /// </summary>
        public mainForm(){InitializeComponent();}

        // クライアント領域のドラッグでウィンドウを移動できるようにする
        protected override void WndProc(ref Message m)
        {
            // Only the hit-test message is altered; every other message goes straight to the
            // default handler below.
            if (m.Msg == 0x84) // WM_NCHITTEST
            {
                // The default handler runs first so m.Result holds the real hit-test answer to
                // inspect.
                base.WndProc(ref m);
                // Child controls get their own hit tests, so this only covers bare form surface: a
                // press there is reported as the caption, and the system then lets the user drag
                // the window from it.
                if ((int)m.Result == 1) // HTCLIENT (クライアント領域)
                {
                    m.Result = (IntPtr)HTCAPTION; // HTCAPTION (タイトルバー扱い)
                    // Returning keeps the replaced result; falling through would call the default
                    // handler again and overwrite it.
                    return;
                }
            }
            base.WndProc(ref m);
        }

        // ヘルプメニュー
        private void HelpToolStrip_Click(object sender, EventArgs e)
        {

        }
        // ライセンスメニュー（メイン画面）
        private void LicenseToolStrip_Click(object sender, EventArgs e)
        {
            // Modal dialog, disposed as soon as it closes.
            using (var licenseForm = new LicenseForm())
            {
                licenseForm.ShowDialog(this);
            }
        }

        // ライセンスメニュー（サブメニュー）
        private void LicenseTool_Click(object sender, EventArgs e)
        {
            // The dialog is modal and disposed after closing; this handler does not refresh the
            // trial label, title or bulk checkbox, which are set only in mainForm_Load.
            using (var licenseForm = new LicenseForm())
            {
                licenseForm.ShowDialog(this);
            }
        }

        // バージョンメニュー
        private void VersionMenuItem_Click(object sender, EventArgs e)
        {
            // Modal version dialog, disposed when it closes.
            using (var VersionInfo = new VersionInfo())
            {
                VersionInfo.ShowDialog(this);
            }
        }

        // 終了ボタン
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Closes all forms and ends the message loop started in Program.Main.
            Application.Exit();
        }

        // 参照ボタン（入力パス）
        private void selectInputBtn_Click(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                // 一括変換の場合は対象フォルダをルートフォルダとし、一括変換でなければ対象フォルダをそのまま使う
                if (this.isBulkChk.Checked)
                {
                    // Only the dialog caption changes with bulk mode; the chosen path is used
                    // either as the root of subfolders or as the document folder itself.
                    dialog.Description = "一括変換対象フォルダ";
                }else
                {
                    dialog.Description = "変換対象フォルダ";
                }
                // The input folder must already exist, so creating folders is not offered.
                dialog.ShowNewFolderButton = false;

                // Cancelling the dialog leaves the current text untouched.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    inputPath.Text = dialog.SelectedPath;
                }
            }
        }

        // 参照ボタン（出力パス）
        private void selectOutputBtn_Click(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.Description = "HTMLファイルの出力先フォルダを選択してください";
                // Unlike the input, the output folder may be created from the dialog.
                dialog.ShowNewFolderButton = true;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    outputPath.Text = dialog.SelectedPath;
                }
            }
        }

        // 変換ボタン
        private void executeBtn_Click(object sender, EventArgs e)
        {
            // Any exception not handled further down, such as bad key or IV text or a failure
            // while extracting a stylesheet, ends the whole run with one message box.
            try
            {
                // Base64文字列を復元
                byte[] encryptedKeyBytes = Convert.FromBase64String("<xslt-key-base64>");
                byte[] ivBytes = Convert.FromBase64String("<xslt-iv-base64>");

                // All four stylesheets are fetched before the folders are checked; their paths are
                // used only inside this using block.
                using (var resourceManager = new XsltResourceManager(encryptedKeyBytes, ivBytes))
                {
                    // XSLTファイルを一時ディレクトリに抽出
                    string xslFilePathAppb = resourceManager.GetXsltPath("prm_10200");
                    // The four paths are passed on in this order everywhere: specification,
                    // application document, amendment and response stylesheets.
                    string xslFilePathJpbibl = resourceManager.GetXsltPath("prm_10100");
                    string xslFilePathAmnd = resourceManager.GetXsltPath("prm_20100");
                    string xslFilePathRspn = resourceManager.GetXsltPath("prm_30100");


                    // 入力・出力フォルダのパスを取得
                    string inputFolderPath = inputPath.Text;
                    // Text is used exactly as typed; an empty path fails the existence check, and
                    // a relative one resolves against the current directory.
                    string outputFolderPath = outputPath.Text;

                    // 入力・出力フォルダの存在チェック
                    if (Directory.Exists(inputFolderPath) && Directory.Exists(outputFolderPath))
                    {
                        //chkIsBulk(一括変換)にチェックがなければカレントフォルダを対象にする
                        if (this.isBulkChk.Checked)
                        {
                            //一括変換

                            // inputFolderPath 配下の第 1 層だけを列挙（サブフォルダ含む）
                            string[] subFolders = Directory.GetDirectories(inputFolderPath, "*", SearchOption.TopDirectoryOnly);

                            // サブフォルダを順次処理
                            foreach (string subFolder in subFolders)
                            {
                                // Only first-level subfolders are visited, and those without appb
                                // or jpbibl are skipped silently; each may prompt separately about
                                // an existing output folder, and errors are reported inside, so
                                // the loop always reaches the last subfolder.
                                ProcessSubFolder(
                                    subFolder,
                                    outputFolderPath,
                                    xslFilePathAppb,
                                    xslFilePathJpbibl,
                                    xslFilePathAmnd,
                                    xslFilePathRspn
                                );
                            }

                            //処理完了後の処理 
                            MessageBox.Show("変換処理が完了しました。");

                            //出力先フォルダを開く
                            Process.Start(new ProcessStartInfo
                            {
                                FileName = outputFolderPath,  // 開きたいフォルダのパス
                                UseShellExecute = true // シェルを使用して開く
                            });

                        }else
                        {
                            //一括変換以外：カレントフォルダが対象

                            // カレントフォルダ名
                            string currentFolderName = new DirectoryInfo(inputFolderPath).Name;

                            //出力先フォルダのフルパス考える
                            string adjustedOutputPath = Path.Combine(outputFolderPath, currentFolderName);
    
                            // Output goes into a folder named after the input folder, e.g. input
                            // D:\in\case01 with output D:\out gives D:\out\case01; messages and
                            // opening the folder happen inside ProcessCurrentFolder.
                            ProcessCurrentFolder(
                                    inputFolderPath,
                                    adjustedOutputPath,
                                    xslFilePathAppb,
                                    xslFilePathJpbibl,
                                    xslFilePathAmnd,
                                    xslFilePathRspn
                            );
                        }//if (this.isBulkChk.Checked)
                    }
                    else
                    {
                        // Nothing is created or converted when either folder is missing.
                        MessageBox.Show("入力または出力フォルダが存在しません。");
                    }

                    // リソースを解放（using ブロックを抜ける際に Dispose が呼ばれるため、省略可能）
                    try
                    {
                        resourceManager.Dispose();
                    }
                    catch
                    {
                        // 無視
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("エラーが発生しました: " + ex.Message);
            }
        }

        // サブフォルダの処理
        private void ProcessSubFolder(string subFolder, string outputFolderPath, string xslFilePathAppb, string xslFilePathJpbibl, string xslFilePathAmnd, string xslFilePathRspn)
        {
            // サブフォルダ配下にある xml ファイルの存在チェック
            string pathAppb = Path.Combine(subFolder, "JPOXMLDOC01-appb.xml");
            string pathJpbibl = Path.Combine(subFolder, "JPOXMLDOC01-jpbibl.xml");
            // The pkda file is optional; its path is always passed on and read only for the
            // sequence-list parameters.
            string pathPkda = Path.Combine(subFolder, "JPOXMLDOC01-pkda.xml");

            // 起動オプションはfalse(変換未実施)にしておく
            bool blnTransform = false;

            // どちらかのXMLが存在する場合のみ処理を実行
            if (File.Exists(pathAppb) || File.Exists(pathJpbibl))
            {
                // サブフォルダ名
                string folderName = new DirectoryInfo(subFolder).Name;

                // 出力フォルダ: 出力先フォルダ・サブフォルダ
                string outputSubFolder = Path.Combine(outputFolderPath, folderName);
                // The prompt appears only for an existing output folder, because files with the
                // output names inside it get overwritten.
                if (Directory.Exists(outputSubFolder))
                {
                    DialogResult result = MessageBox.Show(
                        $"既に以下の出力先フォルダが存在します。\n{outputSubFolder}\n\nフォルダ内に出力ファイルと同名のファイルがある場合、内容が上書きされます。\n処理を継続しますか？",
                        "注意",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning);

                    if (result == DialogResult.No)
                    {
                        // Only this subfolder is skipped; the bulk loop moves on to the next one.
                        return; // 「いいえ」がクリックされた場合は処理終了
                    }
                }
                // Created before any transform so XmlWriter can write into it; removed again below
                // if nothing converted.
                Directory.CreateDirectory(outputSubFolder);

                //JPOXMLDOC01-appb.xml とJPOXMLDOC01-jpbibl.xmlの個別判定
                //appbファイルがあれば明細書を出力する
                if (File.Exists(pathAppb) && File.Exists(pathJpbibl))
                {
                    // The specification needs both files: the appb body plus jpbibl, which
                    // TransformXmlToHtml reads for kind-of-law; an appb without jpbibl produces
                    // nothing here.
                    string outputHTMLFilePath = Path.Combine(outputSubFolder, "明細書_" + folderName + ".html");
                    // 明細書の作成には請求項の参照が必要なので、書誌情報ファイルのパスも渡す
                    blnTransform |= TransformXmlToHtml(pathAppb, xslFilePathAppb, outputHTMLFilePath, pathJpbibl, pathPkda);
                }

                //jpbiblファイルがあれば出願書類を出力する。ただし書類種別によって応答書類または補正書に出力ファイル名とビューを変更する。
                if (File.Exists(pathJpbibl))
                {
                    // A missing code or a failed lookup leaves "no", which matches none of the
                    // codes below and so falls to the default application document.
                    string DocCode = "no";
                    // [20250414]書類種別判定の修正
                    DocCode = GetDocumentCodeFromXml(pathJpbibl);
                    //出力ファイル名
                    string outputShogenFilePath = Path.Combine(outputSubFolder, "出願書類_" + folderName + ".html");
                    // ビュー
                    string xslFilePath = xslFilePathJpbibl;

                    //書類コードが「A153」または「A159」なら応答書類
                    if (DocCode == "A153" || DocCode == "A159")
                    {
                        // Exact matches only: A153 takes the response stylesheet and file prefix,
                        // but A1531 does not and ends up with the default.
                        outputShogenFilePath = Path.Combine(outputSubFolder, "応答書類_" + folderName + ".html");
                        xslFilePath = xslFilePathRspn;
                    //書類コードが「A151」or「A152」で始まるときは補正書
                    }else if (DocCode == "A151" || DocCode.StartsWith("A152"))
                    {
                        // A151 must match exactly while any code starting with A152 counts, e.g.
                        // A1521 takes the amendment stylesheet; file name and stylesheet always
                        // change together.
                        outputShogenFilePath = Path.Combine(outputSubFolder, "補正書_" + folderName + ".html");
                        xslFilePath = xslFilePathAmnd;
                    }
                    // wishand書式の参照先情報のチェックに書誌情報ファイルのパスも渡す
                    blnTransform |= TransformXmlToHtml(pathJpbibl, xslFilePath, outputShogenFilePath, pathJpbibl, pathPkda);
                }

                // 起動実行後の場合はサブフォルダー下のすべてのファイル（XML以外）のコピー
                if (blnTransform)
                {
                    // Reached when at least one of the two transforms returned true, since the
                    // results are OR-ed; the subfolder's top-level non-XML files are copied next
                    // to the HTML.
                    CopyNonXmlFiles(subFolder, outputSubFolder);
                }else
                {
                    //起動されていなければ出力ファイル格納用にとった中間ディレクトリがいるなら消しておこう
                    try
                    {
                        // This delete is not recursive, so it succeeds only on an empty folder; a
                        // pre-existing folder with files, or a partial HTML left by a failed
                        // transform, makes it throw and the error is just shown.
                        Directory.Delete(outputSubFolder);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("エラーが発生しました: " + ex.Message);
                    }
                }
            }

        }


        // 選択したフォルダ自体を処理する
        private void ProcessCurrentFolder(string inputFolderPath, string outputFolderPath, string xslFilePathAppb, string xslFilePathJpbibl, string xslFilePathAmnd, string xslFilePathRspn)
        {
            // inputFolderPath にある xml ファイルの存在チェック
            string pathAppb = Path.Combine(inputFolderPath, "JPOXMLDOC01-appb.xml");
            string pathJpbibl = Path.Combine(inputFolderPath, "JPOXMLDOC01-jpbibl.xml");
            // Same file names as ProcessSubFolder, but this method reports every outcome to the
            // user itself.
            string pathPkda = Path.Combine(inputFolderPath, "JPOXMLDOC01-pkda.xml");

            // カレントフォルダ名
            string folderName = new DirectoryInfo(inputFolderPath).Name;

            //起動オプションはfalse(変換未実施)にしておく
            bool blnTransform = false;


            // 出力フォルダ: 出力先フォルダ 
            if (Directory.Exists(outputFolderPath))
            {
                // Unlike ProcessSubFolder, the prompt and folder creation happen before the input
                // files are checked.
                DialogResult result = MessageBox.Show(
                        $"既に以下の出力先フォルダが存在します。\n{outputFolderPath}\n\nフォルダ内に出力ファイルと同名のファイルがある場合、内容が上書きされます。\n処理を継続しますか？",
                        "注意",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning);

                if (result == DialogResult.No)
                {
                    // Answering No ends the single-folder run with no further message.
                    return; // 「いいえ」がクリックされた場合は処理終了
                }
            }

            // 出力フォルダを準備
            Directory.CreateDirectory(outputFolderPath);


            // どちらかのXMLが存在する場合のみ処理を実行
            if (File.Exists(pathAppb) || File.Exists(pathJpbibl))
            {
                //明細書 明細書が存在する場合
                if (File.Exists(pathAppb) && File.Exists(pathJpbibl))
                {
                    // Same rule as in ProcessSubFolder: the specification is produced only when
                    // jpbibl is also present.
                    string outputHTMLFilePath = Path.Combine(outputFolderPath, "明細書_" + folderName + ".html");
                    // 明細書の作成には請求項の参照が必要なので、書誌情報ファイルのパスも渡す
                    blnTransform |= TransformXmlToHtml(pathAppb, xslFilePathAppb, outputHTMLFilePath, pathJpbibl, pathPkda);
                }

                //出願書類等  ファイルが出願時のJPOXMLDOC01-jpbibl.xmlの場合と補正書XMLの場合がある
                if (File.Exists(pathJpbibl))
                {
                    // Document-code routing is identical to ProcessSubFolder; a change to the
                    // codes must be made in both places.
                    string DocCode = "no";
                    // [20250414]書類種別判定の修正
                    DocCode = GetDocumentCodeFromXml(pathJpbibl);
                    //出力ファイル名
                    string outputShogenFilePath = Path.Combine(outputFolderPath, "出願書類_" + folderName + ".html");
                    // ビュー
                    string xslFilePath = xslFilePathJpbibl;

                    //書類コードが「A153」または「A159」なら応答書類
                    if (DocCode == "A153" || DocCode == "A159")
                    {
                        outputShogenFilePath = Path.Combine(outputFolderPath, "応答書類_" + folderName + ".html");
                        xslFilePath = xslFilePathRspn;
                        //書類コードが「A151」or「A152」で始まるときは補正書
                    }else if (DocCode == "A151" || DocCode.StartsWith("A152"))
                    {
                        outputShogenFilePath = Path.Combine(outputFolderPath, "補正書_" + folderName + ".html");
                        xslFilePath = xslFilePathAmnd;
                    }
                    // wishand書式の参照先情報のチェックに書誌情報ファイルのパスも渡す
                    blnTransform |= TransformXmlToHtml(pathJpbibl, xslFilePath, outputShogenFilePath, pathJpbibl, pathPkda);
                }

                //実行後の場合はサブフォルダー下のすべてのファイル（XML以外）のコピー
                if (blnTransform)
                {
                    // Success is reported when any one transform succeeded, even if the other
                    // failed with its own message.
                    CopyNonXmlFiles(inputFolderPath, outputFolderPath);
                    //処理実行後の完了メッセージ
                    MessageBox.Show("変換処理が完了しました。");

                    //出力先フォルダを開く
                    Process.Start(new ProcessStartInfo
                    {
                        FileName = outputFolderPath,  // 開きたいフォルダのパス
                        UseShellExecute = true // シェルを使用して開く
                    });

                }
                else
                {
                    //出力対象ファイルが見つからなかった旨のメッセージ
                    MessageBox.Show("処理対象のファイルがみつかりませんでした。");
                    //起動されていなければ出力ファイル格納用にとった中間ディレクトリがいるなら消しておこう
                    try
                    {
                        // Removes the output folder created above; only an empty folder can be
                        // deleted, otherwise the error is shown.
                        Directory.Delete(outputFolderPath);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("エラーが発生しました: " + ex.Message);
                    }
                }//if(blnTransform)
            }
            else
            {
                // Neither input file exists, so the output folder created above is removed.
                MessageBox.Show("JPOXMLDOC01-appb.xmlまたはJPOXMLDOC01-jpbibl.xmlが見つかりません。");
                Directory.Delete(outputFolderPath);
            }
        }

        // 変換処理SJIS
        private bool TransformXmlToHtml(string xmlFilePath, string xslFilePath, string outputFilePath, string jpbiblFilePath, string pkdaFilePath)
        {
            // Returns true only after the HTML file is fully written; any exception from reading,
            // compiling or transforming is shown and returns false, so callers go on with the
            // other document.
            try
            {
                // 拡張エンコーディングを登録して、Shift_JISを確実に利用できるようにする
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

                // XMLを読み込む
                XmlDocument xmlDoc = new XmlDocument();
                // Shift_JIS needs the code-pages provider registered above; reading through a
                // StreamReader fixes the decoding to Shift_JIS whatever the file's XML declaration
                // says.
                using (StreamReader sr = new StreamReader(xmlFilePath, Encoding.GetEncoding("Shift_JIS")))
                {
                    xmlDoc.Load(sr);
                }

                // XSLT を読み込んで XslCompiledTransform を初期化
                XslCompiledTransform xslTransform = new XslCompiledTransform();
                // XSLファイル内でのdocument関数の利用を許可する
                XsltSettings settings = new XsltSettings(enableDocumentFunction: true, enableScript: true);
                // The stylesheet is compiled anew on every call; the resolver lets document() load
                // the other files the stylesheet refers to.
                xslTransform.Load(xslFilePath, settings, new XmlUrlResolver());

                // 請求項欄を入力するか否かを判断する kind-of-law を取得
                string strKindOfLaw = "no";
                // Callers always pass the jpbibl path, which exists in both calling branches, so
                // kind-of-law comes from that file, or "no" without the attribute.
                if (!string.IsNullOrEmpty(jpbiblFilePath))
                {
                    strKindOfLaw = GetKindOfLawFromXml(jpbiblFilePath);
                }


                // XMLファイル内の配列情報を含む外部ファイルのパスを取得する
                // ① 「none」で初期化
                string seqListFile = "none";
                // ② はじめに「no」で初期化
                string seqListExists = "no";     
                // ①取得した sequence-list/@file の値(=ファイル名) が返ってくる
                if (!string.IsNullOrEmpty(pkdaFilePath))
                {
                    // タプルを受け取れるように、タプル分解（デコンストラクト）して受け取る方法
                    var (hasSeqZeroZero, fileValue) = GetSequenceListFile(pkdaFilePath);
                    // Both sequence parameters change together: a sequence-list element with a
                    // file attribute gives "yes" and its value, otherwise they stay "no" and
                    // "none"; a missing pkda file throws inside GetSequenceListFile, which shows
                    // its own message.
                    if (hasSeqZeroZero) { seqListExists = "yes"; seqListFile = fileValue; }
                }
                // ユーザー定義の Transform パラメータを追加
                XsltArgumentList argsList = new XsltArgumentList();

                // ---- パラメータを追加（by 変数） ----
                argsList.AddParam("kind-of-law", "", strKindOfLaw);
                // Parameters are in the empty namespace, so the stylesheet must declare
                // kind-of-law, sequence-list and sequence-file as unprefixed xsl:param names to
                // receive them.
                argsList.AddParam("sequence-list", "", seqListExists);
                argsList.AddParam("sequence-file", "", seqListFile);


                // HTMLファイルに出力するのでXSLTでHTMLタグの作成に対応するようにする
                XmlWriterSettings writerSettings = new XmlWriterSettings
                {
                    Encoding = Encoding.UTF8, // ファイル保存はUTF8
                    OmitXmlDeclaration = true
                };

                // XmlWriter.Create creates or overwrites the file before the transform runs, so a
                // failed transform can leave a partial file; output is UTF-8 without an XML
                // declaration.
                using (XmlWriter writer = XmlWriter.Create(outputFilePath, writerSettings))
                {
                    xslTransform.Transform(xmlDoc, argsList, writer);
                }
                return true;
            }
            catch (Exception ex)
            {
                // A failure is reported for this file only; the caller does not count the file as
                // converted and goes on.
                MessageBox.Show("変換エラー: " + ex.Message);
                return false;
            }
        }


        // XMLからkind-of-lawを取得するメソッド
        private string GetKindOfLawFromXml(string xmlFilePath)
        {
            // Returns the attribute value, or "no" when nothing matches or any step fails; a
            // failure also shows a message.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                using (StreamReader sr = new StreamReader(xmlFilePath, Encoding.GetEncoding("Shift_JIS")))
                {
                    xmlDoc.Load(sr);
                }

                // 名前空間管理オブジェクトを作成
                XmlNamespaceManager nsMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                // The prefix only binds the XPath below, which takes the first element in document
                // order whose qualified name, prefix included, contains "application" and that has
                // kind-of-law in this namespace.
                nsMgr.AddNamespace("jp", "http://www.jpo.go.jp");

                // application要素を含むノードを対象に、jp:kind-of-law属性を取得
                XmlNode appNode = xmlDoc.SelectSingleNode("//*[contains(name(), 'application')][@jp:kind-of-law]", nsMgr);
                if (appNode != null && appNode.Attributes != null)
                {
                    // The indexer looks the attribute up by its literal qualified name, so the
                    // file must also use the jp prefix; another prefix for the same namespace
                    // passes the XPath but gives null here and ends in "no".
                    XmlAttribute kindOfLawAttr = appNode.Attributes["jp:kind-of-law"];
                    if (kindOfLawAttr != null)
                    {
                        return kindOfLawAttr.Value;
                    }
                }
                return "no"; // 見つからなかった場合はデフォルト値を返す
            }
            catch (Exception ex)
            {
                MessageBox.Show("kind-of-lawの取得中にエラーが発生しました: " + ex.Message);
                return "no";
            }
        }

        // [20250414]書類種別判定の修正
        /// <summary>
        /// XML から jp:document-code (名前空間 = http://www.jpo.go.jp) の値を取得して返す
        /// </summary>
        private string GetDocumentCodeFromXml(string xmlFilePath)
        {
            // Used only to route jpbibl documents; every failure path returns "no", so the caller
            // falls back to the default stylesheet.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                using (StreamReader sr = new StreamReader(xmlFilePath, Encoding.GetEncoding("Shift_JIS")))
                {
                    xmlDoc.Load(sr);
                }

                // 名前空間を定義
                XmlNamespaceManager nsMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nsMgr.AddNamespace("jp", "http://www.jpo.go.jp");

                // jp:document-code を XPath で取得
                XmlNode docCodeNode = xmlDoc.SelectSingleNode("//jp:document-code", nsMgr);
                if (docCodeNode != null)
                {
                    // Trimmed so whitespace or line breaks around the code don't spoil the exact
                    // comparisons; only the first document-code in the file counts.
                    return docCodeNode.InnerText.Trim();
                }
                return "no";
            }
            catch (Exception ex)
            {
                MessageBox.Show("document-codeの取得中にエラーが発生しました: " + ex.Message);
                return "no";
            }
        }

        // 20250424に追加
        private (bool exists, string fileName) GetSequenceListFile(string xmlFilePath)
        {
            // Returns (true, file) only when a sequence-list element has a file attribute, even an
            // empty one; otherwise (false, empty).
            try
            {
                XmlDocument doc = new XmlDocument();
                using (StreamReader sr = new StreamReader(xmlFilePath, Encoding.GetEncoding("Shift_JIS")))
                    doc.Load(sr);

                // 名前空間不要なら単純 XPath
                XmlNode seq = doc.SelectSingleNode("//sequence-list");
                // The unprefixed XPath matches only sequence-list elements in no namespace; one
                // under a default namespace is not found.
                if (seq != null && seq.Attributes != null)
                {
                    XmlAttribute fileAttr = seq.Attributes["file"];
                    if (fileAttr != null)
                        return (true, fileAttr.Value);
                }
                // 見つからなかったら (false, string.Empty)
                return (false, string.Empty);
            }
            catch (Exception ex)
            {
                MessageBox.Show("sequence-listの取得中にエラーが発生しました: " + ex.Message);
                return (false, string.Empty);
            }
        }


        // 変換後、XML以外のファイルをコピーする
        private void CopyNonXmlFiles(string sourceFolder, string destinationFolder)
        {
            // A failure on any file stops the remaining copies; the converted HTML stays and only
            // a message is shown.
            try
            {
                // Top level only; subfolders of the source are not copied.
                string[] files = Directory.GetFiles(sourceFolder, "*.*", SearchOption.TopDirectoryOnly);
                foreach (string file in files)
                {
                    // Lowercasing the extension excludes .XML too; files without an extension are
                    // copied.
                    if (Path.GetExtension(file).ToLower() != ".xml")
                    {
                        string destFile = Path.Combine(destinationFolder, Path.GetFileName(file));
                        // Files of the same name already in the output folder are overwritten.
                        File.Copy(file, destFile, true);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("ファイルコピーエラー: " + ex.Message);
            }
        }

        // マザーフォームロード時の処理
        private void mainForm_Load(object sender, EventArgs e)
        {
            _originalTitle = this.Text;
            string json = HardwareIdProvider.GetHardwareId();

            // 前回値のロード
            AppConfig prev = AppConfig.Load();
            // A blank saved path shows as empty text rather than whitespace.
            this.inputPath.Text = string.IsNullOrWhiteSpace(prev.InputPath) ? "" : prev.InputPath;
            this.outputPath.Text = string.IsNullOrWhiteSpace(prev.OutputPath) ? "" : prev.OutputPath;

            // ライセンスチェック
            if (!LicenseStateManager.IsLicenseActive())
            {
                // Without an active license the bulk checkbox keeps the designer's hidden,
                // unchecked state in both branches, so only single-folder conversion runs; the
                // same hardware ID and the value 3 go to both trial calls.
                if (TrialManager.IsTrialAvailable(json, 3))
                {
                    int days = TrialManager.GetRemainingTrialDays(json, 3);
                    this.lblTrialInfo.Text = $"【試用版】残り{days}日";
                    this.lblTrialInfo.ForeColor = System.Drawing.ColorTranslator.FromHtml("#3B4CCA");
                    this.lblTrialInfo.Visible = true;
                    this.Text = "【試用版】" + _originalTitle;
                }
                else
                {
                    // When the trial is over only the label changes; the title stays as set by the
                    // designer.
                    this.lblTrialInfo.Text = $"試用期間は終了しました。";
                    this.lblTrialInfo.ForeColor = System.Drawing.ColorTranslator.FromHtml("#3B4CCA");
                    this.lblTrialInfo.Visible = true;
                }
            }
            else
            {
                // ライセンス有効時
                this.lblTrialInfo.Visible = false;
                this.Text = _originalTitle; // 「【試用版】」を外す
                int left = LicenseStateManager.GetRemainingLicenseDays();
                // The countdown label appears from 30 remaining days down, e.g. 30 shows it and 31
                // keeps it hidden.
                if (left <= 30)
                {
                    this.lblTrialInfo.Text = $"ライセンス有効期間は残り{left}日です";
                    this.lblTrialInfo.ForeColor = System.Drawing.ColorTranslator.FromHtml("#3B4CCA");
                    this.lblTrialInfo.Visible = true;
                }

                //ライセンスコードの検証メソッドから一括変換機能の使用可否を取得する
                bool blnIsBulkEnableLC = LicenseVerifier.GetBulkLicenseType();

                // The saved bulk choice is restored only when the license allows bulk mode;
                // otherwise it is forced off so executeBtn_Click takes the single-folder path.
                if (blnIsBulkEnableLC)
                {
                    //licensecodeのプロパティに一括変換の可否がセットされている場合は機能の使用を可能にする
                    this.isBulkChk.Visible = true;
                    // チェック状態を復元
                    isBulkChk.Checked = prev.isBulk;
                }else
                {
                    //licensecodeのプロパティに一括変換の可否がセットされていない場合は機能の使用を不可にする
                    this.isBulkChk.Visible = false;
                    isBulkChk.Checked = false;
                }



            }


        }

        // パスの既定値を登録
        private void setDefaultBtn_Click(object sender, EventArgs e)
        {
            bool blnIsBulk;
            // A hidden checkbox always saves false, so saving while bulk mode is unavailable
            // overwrites any stored bulk choice.
            if (this.isBulkChk.Visible)
            {
                blnIsBulk = this.isBulkChk.Checked;
            }else
            {
                blnIsBulk = false;
            }
            // Paths are saved as typed, without checking that the folders exist; mainForm_Load
            // restores them on the next start.
            var cfg = new AppConfig
            {
                InputPath = this.inputPath.Text,
                OutputPath = this.outputPath.Text,
                isBulk = blnIsBulk

            };
            cfg.Save();
            MessageBox.Show("既定のパスを保存しました。次回起動時に適用されます。");


        }

        // 右メニューの位置へのドラッグを機能させる処理
        private void menuStrip1_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button starts the move.
            if (e.Button == MouseButtons.Left)
            {
                // Dropping the capture the strip took on the press lets the system take over;
                // SendMessage then reports a caption press, starting the normal window drag.
                ReleaseCapture();
                SendMessage(Handle, WM_NCLBUTTONDOWN, HTCAPTION, 0);
            }
        }

        // ヘルプメニュー
        private void HelpMenuItem_Click(object sender, EventArgs e)
        {
            // Modal help window, disposed after it closes; shown without an owner, unlike the
            // license and version dialogs.
            using (var help = new HelpForm())
            {
                help.ShowDialog();
            }
        }



    }
}
