/*
 * Turns a URL or local list file into a running app. Initialize either starts the installed copy
 * or calls DownloadApps. DownloadApps resolves the real URL: it scrapes a gitee release page,
 * reads a .appvers version list (the user may pick a version), or moves a GitHub link to the host
 * named in the GithubSite setting. It then starts a configured downloader that reports progress
 * and speed to the view. Completion extracts the archive, downloads each part of a .appparts file
 * in turn, runs AppInit, then launches the app or opens its folder. The fields localFile,
 * extractDir and downloadUrl are shared across these steps, and most paths end in
 * Environment.Exit(0).
 */
using AppLoader.Down.Interface;
using AppLoader.Helpers;
using AppLoader.Loader;
using AppLoader.Properties;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web;
using VALVITIX.Utils;

namespace AppLoader
{
	internal class Form1Presenter
	{
		/// <summary>
		/// 输入文件路径。如果是github下载，则是github的url；如果是appparts文件，则是appparts的本地路径
		/// </summary>
		string inputUrl;
		/// <summary>
		/// 真实文件路径。如果是github下载，则是github真实的下载路径；如果是appparts文件，则是appparts的本地路径
		/// </summary>
		string downloadUrl;
		string password;
		DownloadSpeedHelper2 downloadSpeedHelper;
		/// <summary>
		/// When false, StartApps only hides the window and exits without launching anything.
		/// </summary>
		public bool RunFileAfterDownloaded { get; set; } = true;
		/// <summary>
		/// 只下载模式,不解压，不运行任何文件
		/// </summary>
		public bool IsOnlyDownloaded = false;
		/// <summary>
		/// 是否改变版本，如果是，则会弹出选择版本框
		/// </summary>
		public bool IsChangeAppVersion = false;
		string extractDir;
		string localFile;
		IForm1View form1View;
		/// <summary>
		/// Used both for the extension-based zip test in IsDownloadNeeded and for extracting
		/// non-.appparts archives.
		/// </summary>
		ZipManager zipManager = new ZipManager();


		/// <summary>
		/// extractDir and localFile are both derived from the original URL. Only the gitee branch
		/// of DownloadApps later replaces localFile; extractDir keeps its first value.
		/// </summary>
		public Form1Presenter(IForm1View form1View, string url, string password)
        {
            this.form1View = form1View;
            this.password = password;
			inputUrl = url;
			downloadUrl = url; //默认downloadUrl和url相同
            extractDir = LoaderFunction.GenerateLocalDirName(url);
            localFile = LoaderFunction.GenerateDownloadFileName(url);
		}

        /// <summary>
        /// Only-download and change-version modes always download. The installed-copy check applies
        /// only to a normal launch.
        /// </summary>
        public void Initialize()
        {
            form1View.SetUrlText(inputUrl);
			if (IsOnlyDownloaded)
			{
				DownloadApps();
				return;
			}
	
			if (IsChangeAppVersion)
			{
				DownloadApps();
				return;
			}
				var isNeedDown = IsDownloadNeeded();
				if (isNeedDown)
				{
					DownloadApps();
				}
				else
				{
					StartApps();
				}
        }
		/// <summary>
		/// 是否需要下载
		/// </summary>
		/// <returns></returns>
		public bool IsDownloadNeeded()
		{
			bool isDown = false;
			// The type is judged by the lowercased extension of the planned download name, not by
			// file content.
			var extention = Path.GetExtension(localFile).ToLower();

			if (zipManager.IsZipFile(extention))
			{
				if (!Directory.Exists(extractDir))
					isDown = true;
			}
			else if (IsAppPartsFile(extention))
			{
                if (!Directory.Exists(extractDir))
                    isDown = true;
                else
                {
                    var files = Directory.GetFiles(extractDir);
                    long len = 0;
                    foreach (var item in files)
                    {
                        len += new FileInfo(item).Length;
                    }
                    // Parts are treated as incomplete when the top-level files total under
                    // 104,857,600 bytes. For example, 60 MB of extracted files forces a fresh
                    // download.
                    if (len < 100 * 1024 * 1024)
                        isDown = true;
                }
            }
			else if (IsAppVersFile(extention))
			{
				if (!Directory.Exists(extractDir))
					isDown = true;
				else
				{
					var files = Directory.GetFiles(extractDir);
					// Uses the first subdirectory that contains files. If none do, files ends up
					// empty, len stays 0 and a download is triggered.
					if (files.Length == 0) //可能为多版本分割目录，检测深度为1级
					{
						var dirs = Directory.GetDirectories(extractDir);
						foreach (var dir in dirs)
						{
							files = Directory.GetFiles(dir);
							if (files.Length != 0)
								break; //找到了文件，说明是分类目录就此结束
						}
					}

					long len = 0;
					foreach (var item in files)
					{
						len += new FileInfo(item).Length;
					}
					if (len < 10)
						isDown = true;
				}
			}
			else
			{
				// Other files need a download only when neither the downloaded file nor its
				// extract directory exists.
				if (!File.Exists(localFile) && !Directory.Exists(extractDir))
					isDown = true;
			}
			return isDown;
		}
		/// <summary>
		/// 启动后
		/// </summary>
		private void StartApps()
		{
			form1View.Hide();
			if (RunFileAfterDownloaded) //如果要打开
			{
                bool isloaderFileRuned;
                // The out flag reports whether LoadFile already ran something. Only when it did
                // not does this fall back to executing the returned file, or to opening the
                // extract directory when no file was found.
                var loaderFile = LoaderFunction.LoadFile("AppLoader", inputUrl, out isloaderFileRuned);
                if (!isloaderFileRuned) //如果没有运行过
                {
                    //执行exe文件
                    if (loaderFile != null)
                    {
                        LoaderFunction.Execute(loaderFile);
                    }
                    else //如果到这里，说明没有找到exe文件；有可能是 github 上zip下载，格式不统一，那么，打开解压目录
                    {
                        var dir = LoaderFunction.GenerateLocalDirName(inputUrl);

                        Process.Start("explorer.exe", "\"" + dir + "\"");
                    }
                }
            }

			// Reached on every path, including when RunFileAfterDownloaded is false.
			Environment.Exit(0);
		}
		/// <summary>
		/// 是不是gitee的release页面
		/// </summary>
		/// <param name="url"></param>
		/// <returns></returns>
		private bool IsGiteeReleasePageUrl(string url)
		{
			if (url.ToLower().Contains("/gitee.com/"))
			{
				if (url.ToLower().Contains("/releases/"))
					return true;
			}
			return false;
		}
		/// <summary>
		/// 是不是github等网站的?file=1文件格式
		/// </summary>
		/// <param name="url"></param>
		/// <returns></returns>
		private bool IsGithubAttachementDownloadUrl(string url)
		{
			if (url.ToLower().Contains("/github.com/") || url.ToLower().Contains("/download.fastgit.org/"))
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// 根据配置文件中的GithubSite切换下载站点
		/// </summary>
		/// <param name="url"></param>
		/// <returns></returns>
		private string GetSwitchedGithubDownloadUrl(string url)
		{
			var uri = new Uri(url);
			var site = GetConfigValue("GithubSite");
			if (site == "ghproxy")
			{
				// Only the path of the input URL is kept and rebuilt on the chosen host, so any
				// query string is dropped. Any other value, including null when the key is
				// missing, selects the fastgit host.
				url = "https://ghproxy.com/https://github.com/" + uri.AbsolutePath;
            }
            else if (site == "github")
            {
                url = "https://github.com" + uri.AbsolutePath;
            }
            else url = "https://download.fastgit.org" + uri.AbsolutePath;
			return url;
		}
		private void DownloadApps()
		{
			int versionCount = 0; //版本数量
			var reallyUrl = inputUrl; //inputUrl:url文件格式带转移字符，reallyUrl: 真正下载路径
			if (IsGiteeReleasePageUrl(reallyUrl)) //如果是gitee的release页面
			{
				System.Net.WebClient wc = new System.Net.WebClient();
				string str = wc.DownloadString(reallyUrl);
				// Takes the first href containing /attach_files/. If nothing matches, the group
				// value is empty and the URL becomes the bare gitee host.
				var match = System.Text.RegularExpressions.Regex.Match(str, @"href=""(.*?/attach_files/.*?)""");
				reallyUrl = "https://gitee.com" + match.Groups[1].Value;
				// localFile follows the attachment name so the saved file gets the right
				// extension.
				localFile = LoaderFunction.GenerateDownloadFileName(reallyUrl);
				form1View.SetUrlText(reallyUrl);
			}
			else if (IsAppVersFile(reallyUrl)) //如果是.appvers格式，需要选择下载版本
			{
				var url = GetSwitchedGithubDownloadUrl(reallyUrl);

				System.Net.WebClient wc = new System.Net.WebClient();
				// Sets TLS 1.2 for the whole process before the list is fetched.
				System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
				string result = wc.DownloadString(url);
                // Splitting on both '\r' and '\n' with empty entries removed accepts CRLF or LF
                // lists. Each remaining line is one version URL.
                string[] lines = result.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries); //文件目录列表
				versionCount = lines.Length;
				string urlFirstLine = null;

				if (IsOnlyDownloaded) //如果是仅下载模式
				{
					var tmpList = lines.ToList();
					// With two listed versions the list grows to three entries and the dialog
					// opens. With none, the list holds only the .appvers URL, so that file itself
					// is downloaded without a dialog.
					tmpList.Insert(0, reallyUrl); //把本appvers文件也添加到版本列表，这样appvers文件也可以下载了
					lines = tmpList.ToArray();
					urlFirstLine = lines[0]; //记录下app版本目录url
											 //如果不止一个版本
					if (lines.Length > 1)
					{
						// The dialog has to be built on the view's thread. Invoke blocks until it
						// closes, so urlFirstLine is set before it is used below. Cancelling ends
						// the process.
						form1View.Invoke(new Action(() =>
						{
							var frmSel = new FrmSelect(lines); //弹出选择框
							frmSel.Text = "请选择app版本";
							frmSel.Owner = form1View as System.Windows.Forms.Form;
							if (frmSel.ShowDialog() == System.Windows.Forms.DialogResult.OK) //选择了
								urlFirstLine = frmSel.SelectedFile; //记录下用户选择的url
							else
								Environment.Exit(0);
						}));
					}
				}
				else if (IsChangeAppVersion) //切换版本 
				{
					// An empty list shows an error and exits before the dialog would open with no
					// choices.
					if (lines.Length < 1)
					{
						this.form1View.ShowErrorMsg("没有可选版本！");
						Environment.Exit(0);
					}
					form1View.Invoke(new Action(() =>
					{
						var frmSel = new FrmSelect(lines); //弹出选择框
						frmSel.Text = "请选择app版本";
						frmSel.Owner = form1View as System.Windows.Forms.Form;
						if (frmSel.ShowDialog() == System.Windows.Forms.DialogResult.OK) //选择了
							urlFirstLine = frmSel.SelectedFile; //记录下用户选择的url
						else
							Environment.Exit(0);
					}));
					//清空tmp目录
					string dir = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), extractDir);
					// The old extraction is deleted so the chosen version extracts into an empty
					// directory. If deletion fails, the folder is shown to the user and the
					// process exits.
					if (Directory.Exists(dir))
					{
						form1View.SetStatusText("正在清理目录");
						try
						{
							Directory.Delete(dir, true);
						}
						catch (Exception)
						{
							form1View.ShowErrorMsg("清理目录失败，请手动清理后重试！");
							ExplorerUtil.LocateInExplorer(dir);
							Environment.Exit(0);
						}
					}
				}
				else //下载
				{
					if (lines.Length < 1)
					{
						this.form1View.ShowErrorMsg("没有可选版本！");
						Environment.Exit(0);
					}
					// A normal launch always takes the first listed version.
					urlFirstLine = lines[0]; //记录下第一个app版本目录url
				}

				// The chosen line goes through host switching as well, so only its path matters.
				reallyUrl = GetSwitchedGithubDownloadUrl(urlFirstLine);
				form1View.SetUrlText(reallyUrl);
			}
			else if (IsGithubAttachementDownloadUrl(reallyUrl))
			{
				reallyUrl = GetSwitchedGithubDownloadUrl(reallyUrl);
				form1View.SetUrlText(reallyUrl);
			}

			// Later used by OnlyDownloadedAfter to name the saved file.
			downloadUrl = reallyUrl; //记录下真实下载地址

			var downType = GetConfigValue("DownloadType");
			// The DownloadType setting selects the downloader. GetConfigValue returns null when
			// the key is absent.
			var downClient = DownloaderManager.GetDownloaderOrDefault(downType);
			// versionCount is nonzero only on the .appvers path, so the count appears only when
			// more than one version was listed.
			if (versionCount > 1)
			{
				form1View.SetAppTitle(string.Format("Apploader - by {0} ({1}个版本)", downClient.Type, versionCount));
			}
			else
			{
				form1View.SetAppTitle("Apploader - by " + downClient.Type);
			}

			// Both handlers are attached before DownloadFileAsync starts, so no early events are
			// missed.
			downClient.DownloadProgressChanged += Client_DownloadProgressChanged;
			downClient.DownloadFileCompleted += Client_DownloadFileCompleted;

			downClient.DownloadFileAsync(new Uri(reallyUrl), localFile);
			// Any previous speed meter is stopped before a new one feeding SetSpeedText is
			// started.
			downloadSpeedHelper?.Stop();
			downloadSpeedHelper = new DownloadSpeedHelper2(form1View.SetSpeedText);
			downloadSpeedHelper.Start();
			this.form1View.SetStatusText("正在下载");
		}
		private void Client_DownloadProgressChanged(object sender, MyDownloadProgressChangedEventArgs e)
		{
			// This handler is shared with each .appparts part download, so the progress bar
			// restarts for every part.
			downloadSpeedHelper?.BytesReceived(e.BytesReceived);

			this.form1View.SetProgress(e.ProgressPercentage);
			this.form1View.SetProgressText(ByteHelper.BytesToDisplayString(e.BytesReceived) + "/" + ByteHelper.BytesToDisplayString(e.TotalBytesToReceive));
		}
		private void Client_DownloadFileCompleted(object sender, MyAsyncCompletedEventArgs e)
		{
			downloadSpeedHelper?.Stop();

			if (e.Error != null)
			{
				this.form1View.ShowErrorMsg("下载失败，" + e.Error.Message);
				Environment.Exit(0);
			}
			else
			{
				this.form1View.SetStatusText("下载完成");
				if (IsOnlyDownloaded)
				{
					var dir = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), extractDir);
					if (IsAppPartsFile(localFile))
					{
						HandleAppPartsFile(dir);
					}
					OnlyDownloadedAfter(localFile);
				}
				else
				{
					//开一个线程运行启动
					Action action = () =>
					{
						var dir = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), extractDir);
						if (IsAppPartsFile(localFile))
						{
							HandleAppPartsFile(dir);
						}
						else
						{
							HandleNonAppPartsFile(dir);

						}
					};
					// Runs after the work finishes. EndInvoke rethrows any extraction or init
					// exception, which ends the process; otherwise StartApps launches the result.
					AsyncCallback callBack = (IAsyncResult ar) =>
					{
						try
						{
							action.EndInvoke(ar);
						}
						catch (Exception ex)
						{
							this.form1View.ShowErrorMsg("解压失败，" + ex.Message);
							Environment.Exit(0);
						}
                        //最后启动.exe或打开解压目录
                        StartApps();
					};
					// Runs the extraction on a pool thread so the completion handler returns at
					// once.
					action.BeginInvoke(callBack, null);
				}

			}
		}
		/// <summary>
		/// 传说中的文件格式识别
		/// </summary>
		/// <param name="file"></param>
		/// <returns></returns>
		private string GetFileRealExt(string file)
		{
			// Content checks override the URL extension in the order rar, 7z, zip, exe, msi. A
			// file that matches no signature, or is no longer than the signature, keeps its
			// original extension. For example, a file saved as .bin whose leading bytes match the
			// zip signature becomes .zip.
			var ext = Path.GetExtension(file);
			if (ZipRecognitionUtil.IsRarFile(file)) 
			{
				ext = ".rar";
			}
			else if (ZipRecognitionUtil.Is7zFile(file))
			{
				ext = ".7z";
			}
			else if (ZipRecognitionUtil.IsZipFile(file))
			{
				ext = ".zip";
			}
			else if (ZipRecognitionUtil.IsExeFile(file))
			{
				ext = ".exe";
			}
			else if (ZipRecognitionUtil.IsMsiFile(file))
			{
				ext = ".msi";
			}
			return ext;
		}
		/// <summary>
		/// Renames the file to the URL's base name plus "_" and the current tick count, keeping the
		/// detected extension, so repeated downloads do not collide. For example, .../app.zip
		/// becomes app_&lt;ticks&gt;.zip. If the rename fails, the old path is shown instead; the
		/// process exits either way.
		/// </summary>
		private void OnlyDownloadedAfter(string file)
		{
			var newName = file;//备份新名字
			try
			{
				//重命名
				var fname = Path.GetFileNameWithoutExtension(downloadUrl) + "_" + DateTime.Now.Ticks.ToString();
				var exname = GetFileRealExt(file);
				var dir = Path.GetDirectoryName(file);
				var newFile = Path.Combine(dir, fname + exname);//重命名
				System.IO.File.Move(file, newFile);
				newName = newFile;
			}
			catch
			{
				;
			}
			//定位到文件夹
			ExplorerUtil.LocateInExplorer(newName);
			Environment.Exit(0);
		}
		private bool IsAppPartsFile(string file)
		{
			// This is an exact, case-sensitive suffix test, whereas IsAppVersFile lowercases its
			// input first.
			return file.EndsWith(".appparts");
		}
		private bool IsAppVersFile(string file)
		{
			return file.ToLower().EndsWith(".appvers");
		}
		#region //========Config文件操作

		/// <summary>
		/// 获取APP配置文件的值
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		private string GetConfigValue(string key)
		{
            // Returning null for a missing key lets callers compare the result with == and no
            // extra check.
            if (!System.Configuration.ConfigurationManager.AppSettings.AllKeys.Contains(key))
				return null;
			return System.Configuration.ConfigurationManager.AppSettings[key];
		}

		#endregion
		#region //=========app parts文件操作

		/// <summary>
		/// 处理app.parts文件
		/// 分段文件下载，并自动合并成一个完整文件
		/// </summary>
		/// <param name="localDirFullPath"></param>
		private void HandleAppPartsFile(string localDirFullPath)
		{
			// localFile here is the downloaded list, with one part URL per line. Parts are fetched
			// one at a time into localDirFullPath. The first part's path is kept as the archive
			// passed to SevenZipHelper, with the other parts beside it.
			form1View.SetStatusText("正在下载");
			var lines = File.ReadAllLines(localFile, Encoding.UTF8).ToList(); //得到.appparts文件的所有内容，即分割文件的url列表
			string localTmpFile = null;

			if (!Directory.Exists(localDirFullPath))
				Directory.CreateDirectory(localDirFullPath); //建立临时目录

			for (int i = 0; i < lines.Count; i++)
			{
				bool hasError = false; //是否有下载错误

				// Creating the event signaled and then resetting it leaves it unsignaled. The
				// completion handler's Set releases the WaitOne below, so each part finishes
				// before the next starts.
				AutoResetEvent are = new AutoResetEvent(true);
				are.Reset();
				//下载
				var url = lines[i];
				// The URL's file name is decoded and passed through GetFileName again, so decoded
				// separators cannot add folders. For example, .../app.zip.001 becomes
				// localDirFullPath\app.zip.001. IsPathInsideDir is a second check that exits on
				// any escape.
				var tmpFileName = Path.Combine(localDirFullPath, Path.GetFileName(HttpUtility.UrlDecode(Path.GetFileName(url)))); //临时文件，文件名保持与url一致
				if (!IsPathInsideDir(localDirFullPath, tmpFileName))
				{
					this.form1View.ShowErrorMsg("文件名无效：" + url);
					Environment.Exit(0);
				}
				if (localTmpFile == null)
					localTmpFile = tmpFileName;
				form1View.SetUrlText((i + 1) + "/" + lines.Count);

				// A new downloader is created and the setting re-read for every part.
				var downType = GetConfigValue("DownloadType");
				var downClient = DownloaderManager.GetDownloaderOrDefault(downType);

				downClient.DownloadProgressChanged += Client_DownloadProgressChanged;
				downClient.DownloadFileCompleted += (sender, e) =>
				{
					if (e.Error != null)
					{
						this.form1View.ShowErrorMsg("下载失败：" + e.Error.Message);
						hasError = true;
					}
					are.Set();
				};

				downClient.DownloadFileAsync(new Uri(url), tmpFileName);

				downloadSpeedHelper?.Stop();
				downloadSpeedHelper = new DownloadSpeedHelper2(form1View.SetSpeedText);
				downloadSpeedHelper.Start();
				are.WaitOne();

				// A single failed part ends the process after its error has been shown.
				if (hasError)
				{
					Environment.Exit(0);
				}
			}
			downloadSpeedHelper?.Stop();
			if (IsOnlyDownloaded)
			{
				// Only the first part is renamed and shown.
				OnlyDownloadedAfter(localTmpFile); //此时localTmpFile为appparts第一子文件，加后缀定位出来，不执行解压以及下一步
			}
			else
			{
				//解压app.zip文件
				form1View.SetStatusText("正在解压");
				SevenZipHelper.UnZip(localTmpFile, localDirFullPath, password);
				DeleteFileNoError(localFile); //删除.appparts文件，启动时不再把它当作要运行的文件
				HandleAppInitFile(form1View, localDirFullPath);
			}
		}

		private static bool IsPathInsideDir(string dir, string path)
		{
			// The directory is normalized to a full path with exactly one trailing separator, so
			// C:\a does not match C:\ab\x. Paths are compared ignoring case.
			var baseDir = Path.GetFullPath(dir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath(path).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
		}
        #endregion
        //处理非appparts文件
        private void HandleNonAppPartsFile(string localDirFullPath)
        {
            // The type is detected from content. Other files are left as they are and skip
            // AppInit; StartApps handles them afterwards.
            if (ZipRecognitionUtil.IsZipFile(localFile) || ZipRecognitionUtil.Is7zFile(localFile)
				|| ZipRecognitionUtil.IsRarFile(localFile))
            {
                //解压文件
                form1View.SetStatusText("正在解压");
                
				zipManager.UnZipFile(localFile, extractDir, password);
				
				//删除压缩文件
				DeleteFileNoError(localFile);

				HandleAppInitFile(form1View, localDirFullPath);

			}
		}

		/// <summary>
		/// Static so other code can reuse it. With a null view, no status is shown and an init
		/// failure is ignored instead of ending the process.
		/// </summary>
		public static void HandleAppInitFile(IForm1View view,string localDirFullPath)
		{

            //执行AppInit.exe文件
            string appInitFile = LoaderFunction.GetAppInitFilePath(localDirFullPath);
			if (File.Exists(appInitFile))
			{
				view?.SetStatusText("正在初始化");
                try
                {
					LoaderFunction.RunAppInitOrAppLoaderFile(appInitFile);

				}
				catch (Exception ex)
                {
					if (view != null) //下载后初始化失败，则不启动app；FrmBatch 重新初始化时照旧运行
					{
						view.ShowErrorMsg("初始化失败，" + ex.Message);
						Environment.Exit(0);
					}
                }
			}
		}

		/// <summary>
		/// Any exception from the delete is swallowed, so a locked or missing file does not stop
		/// the flow.
		/// </summary>
		private void DeleteFileNoError(string file)
		{
			try
			{
				System.IO.File.Delete(file);
			}
			catch
			{
				;
			}
		}
	}
}
