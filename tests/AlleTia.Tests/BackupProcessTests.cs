/*
 * Runs the three backup processes end to end against live services and checks what they leave
 * behind. Each test saves a task through the local API services and adds its sources, resources or
 * companies. Run then builds the process from ProccessProvider with a cloud provider from
 * ConcreteCloudProviderFactory and gathers the result, the progress messages and the done event.
 * The test then inspects local folders, the FTP listing and the mail found by its task name. Every
 * task name carries a fresh Guid suffix. That name is the FTP folder, the local subfolder and the
 * key Mail searches for, so tests keep apart while sharing one server and one mail folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AlleTia.BackupProcess;
using AlleTia.Schemas;
using AlleTia.Commons;
using Ajuste_de_APIS.Utils;
using FluentFTP;
using Moq;
using Newtonsoft.Json;
using Xunit;
using ZalviRix.BackupProcess.Interfaces;
using ZalviRix.Core.Entities;
using ZalviRix.Core.Enumerations;
using ZalviRix.Core.Interfaces;
using ZalviRix.Data;
using ZalviRix.Data.Services;
using ZalviRix.Local.Api.Client;
using Directory = System.IO.Directory;

namespace AlleTia.Tests
{
    /// <summary>
    /// The three backup processes as the Scheduler runs them (ProccessProvider), with the task's
    /// resources in the DataManager stand-in, the FTP cloud on vsftpd, MariaDB and the SMTP sink
    /// that ./test.sh starts.
    /// </summary>
    public class BackupProcessTests
    {
        /// <summary>
        /// Computed once when the class loads, so every test shares this folder and keeps its files
        /// apart in a subfolder named after its task.
        /// </summary>
        static readonly string Root = Path.Combine(Path.GetTempPath(), "backup-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Folder the SMTP sink writes received mails into as files; Mail reads every file here, so
        /// a test's mail is told apart only by its unique task name.
        /// </summary>
        static readonly string MailDir = Path.Combine(Path.GetTempPath(), "backend-mail", "new");

        /// <summary>
        /// Parent folders are created first, so nested paths such as docs/sub/b.txt need no setup,
        /// and the path is returned so a call can sit inside AddSource or Path.GetDirectoryName.
        /// </summary>
        static string Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>A task saved in the local API, with its FTP cloud in a folder of its own.</summary>
        static BackupConfiguration NewTask(string name, Action<BackupConfiguration> set = null)
        {
            // The schedule row comes from the local API, and its ScheduleId becomes the
            // configuration id that the later AddSource, resource and company calls key on.
            var id = (int)new ScheduleService().Create(new ScheduleCreate { Name = name, Enabled = "True", BackupType = 1, Configurations = "{}" }).ScheduleId;
            // The FTP address ends in the task name, so each task uploads under its own /name
            // folder, the one CloudFiles lists; set runs after this and can replace the cloud, as
            // the Google Drive test does.
            var config = new BackupConfiguration { BackupConfigurationId = id, CloudDrive = CloudService.Ftp, CloudCredential = JsonConvert.SerializeObject(new FtpCredentials { Address = "127.0.0.1:21/" + name, User = "ftpbackup", Password = "ftpbackup" }) };
            set?.Invoke(config);
            return config;
        }

        /// <summary>A new cloud provider for each run, from the factory as the Scheduler asks it.</summary>
        static Task<ICloudProvider> Cloud(BackupConfiguration config)
        {
            // Only BackupConfiguration is set up on this loose mock; any other member the factory
            // reads returns Moq's default value.
            var task = new Mock<IScheduledTask>();
            task.Setup(t => t.BackupConfiguration).Returns(config);
            return new ConcreteCloudProviderFactory().GetCloudProvider(config.CloudDrive, task.Object);
        }

        /// <summary>Temporary work under the test's folder; reports mailed to ops@example.com.</summary>
        static void UseGeneralConfiguration(string name)
        {
            // Read, change and write back: the settings are global to every task, so each caller
            // points the operations drive into its own test folder and turns on mail to one
            // address.
            var general = new GeneralConfigurationsService();
            var settings = general.Get();
            settings.LogicalDriveForOperations = Path.Combine(Root, name, "ops");
            settings.EnableSendNotifications = true;
            settings.EmailNotificationList = new List<string> { "ops@example.com" };
            general.Update(settings);
        }

        /// <summary>
        /// The path is stored twice, as the row's DirectoryPath and inside the JSON DirectoryInfo;
        /// sync sets DiferentialBackup, which the folder sync tests turn on.
        /// </summary>
        static void AddSource(int taskId, string path, FileType type, bool sync = false) =>
            new DirectoriesService().Create(taskId, new DirectoryCreate { DirectoryPath = path, Active = 1, DirectoryInfo = JsonConvert.SerializeObject(new BackupDirectory { DirectoryPath = path, Active = 1, Type = type, DiferentialBackup = sync }) });

        /// <summary>Runs the task's process as the Scheduler does; cancels it on the first message holding cancelOn.</summary>
        static async Task<(BackupProcessResult, List<string>, BackupDoneEventArgs)> Run(BackupTypeEnum type, BackupConfiguration config, string name, string cancelOn = null)
        {
            var cancel = new CancellationTokenSource();
            var process = new ProccessProvider().GetProcessProvider(type, config, await Cloud(config));
            var messages = new List<string>();
            BackupDoneEventArgs done = null;
            // Empty messages are dropped; when cancelOn is given, the token is cancelled inside
            // this handler on the first message that contains it.
            process.UploadOnProgress += (s, e) => { if (!string.IsNullOrEmpty(e.Message)) messages.Add(e.Message); if (cancelOn != null && e.Message?.Contains(cancelOn) == true) cancel.Cancel(); };
            // Stays null if the process never raises BackupDoneEvent, and a test reading done
            // would then fail on a null reference.
            process.BackupDoneEvent += (s, e) => done = e;
            return (await process.ExecuteBackupAsync(name, cancel.Token), messages, done);
        }

        static FtpClient Ftp()
        {
            // Callers dispose the client; the account is the same one NewTask writes into every
            // task's FTP credential.
            var ftp = new FtpClient("127.0.0.1", "ftpbackup", "ftpbackup", 21);
            ftp.Connect();
            return ftp;
        }

        /// <summary>
        /// Recursive listing of the task's cloud folder, files only, as full paths, so callers can
        /// match run folder names or endings such as /work/a.txt.
        /// </summary>
        static string[] CloudFiles(FtpClient ftp, string name) => ftp.GetListing("/" + name, FtpListOption.Recursive).Where(i => i.Type == FtpObjectType.File).Select(i => i.FullName).ToArray();

        static string[] ZipEntries(byte[] zip)
        {
            // Only file names are returned, with folder parts dropped: a zip holding a.txt and
            // sub/b.txt gives a.txt and b.txt.
            using (var archive = Ionic.Zip.ZipFile.Read(new MemoryStream(zip)))
                return archive.Entries.Select(e => Path.GetFileName(e.FileName)).ToArray();
        }

        /// <summary>The mail the SMTP sink holds with the given text: headers and decoded HTML body (its
        /// first base64 part, whose headers the sink's own follow in a mail without attachments).</summary>
        static string Mail(string text) => Directory.GetFiles(MailDir).Select(File.ReadAllText)
            .Select(m => (mail: m, at: m.IndexOf("Content-Transfer-Encoding: base64\n", StringComparison.OrdinalIgnoreCase))).Where(x => x.at >= 0)
            .Select(x => (x.mail, body: x.mail.IndexOf("\n\n", x.at) + 2))
            .Select(x => x.mail.Substring(0, x.body) + Encoding.UTF8.GetString(Convert.FromBase64String(x.mail.Substring(x.body).Split(new[] { "\n\n" }, StringSplitOptions.None)[0])))
            .Single(m => m.Contains(text));

        /// <summary>
        /// Sources cover a nested folder, a second folder, a single file and a folder that doesn't
        /// exist, plus a MariaDB dump; MaximumBackups 1 with two seeded older runs exercises
        /// pruning.
        /// </summary>
        [Fact]
        public async Task FullCopySendsFoldersFileAndMariaDbDumpKeepsLocalCopyPrunesAndMails()
        {
            var name = "s3-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var local = Path.Combine(Root, name, "local");
            var config = NewTask(name, c => { c.EnableLocalBackup = true; c.LocalBackupPath = local; c.CompressDirectories = true; c.MaximumBackups = 1; });
            var id = config.BackupConfigurationId;
            UseGeneralConfiguration(name);

            Write(Path.Combine(Root, name, "docs", "a.txt"), "alpha");
            Write(Path.Combine(Root, name, "docs", "sub", "b.txt"), "beta");
            Write(Path.Combine(Root, name, "photos", "c.txt"), "gamma");
            AddSource(id, Path.Combine(Root, name, "docs"), FileType.Folder);
            AddSource(id, Path.Combine(Root, name, "photos"), FileType.Folder);
            AddSource(id, Write(Path.Combine(Root, name, "notes.txt"), "delta"), FileType.Archive);
            // This folder is never created; the run must still succeed with exactly one error for
            // it.
            AddSource(id, Path.Combine(Root, name, "missing"), FileType.Folder);
            // The dump file is found later by its localapi_dump prefix, inside a folder for
            // MariaDB dumps.
            new BackupResourceService().Create(new BackupResourceCreateDto { TaskId = id, ResourceName = "shop", ResourceTypeId = (int)ResurceKindEnum.MariaDb, HostAddress = "127.0.0.1", HostPort = 3306, AccessUsername = "localapi", AccessPassword = "localapi-pw", DatabaseName = "localapi_dump" });

            // two earlier runs, in the local folder and in the cloud with their history entries
            var history = new BackupsHistoryService();
            using (var ftp = Ftp())
                foreach (var old in new[] { "2001", "2002" })
                {
                    // Local runs are recognised by the Respaldo_ folder name; the cloud ones only
                    // through the history entries below, whose CloudFolderId points at each
                    // folder.
                    Directory.CreateDirectory(Path.Combine(local, name, "Respaldo_" + old + "_01_01_00_00_00"));
                    ftp.CreateDirectory("/" + name + "/old" + old);
                    history.Create(new BackupsHistoryCreate { ScheduleId = id, CloudPlatform = config.CloudDrive.ToString(), CloudFolderId = "/" + name + "/old" + old, BackupDateTime = old + "-01-01 00:00:00" });
                }

            var (result, _, done) = await Run(BackupTypeEnum.FullDataBackup, config, name);

            Assert.True(result.CompletedSuccessfully);
            var errors = result.ResultsList.SelectMany(r => r.ErrorsList).Select(e => e.Description).ToList();
            // errors.Single() also asserts that the missing folder is the only error across all
            // results.
            Assert.Contains(Path.Combine(Root, name, "missing") + " en la ruta", errors.Single());
            Assert.Equal(name, done.TaskName);

            // Single() holds only if both seeded local run folders were removed, leaving this
            // run's folder alone.
            var run = Directory.GetDirectories(Path.Combine(local, name)).Single();
            Assert.StartsWith("Respaldo_20", Path.GetFileName(run));
            // docs holds a.txt and sub/b.txt; ZipEntries drops the folder part, so the count is 2.
            Assert.Equal(2, ZipEntries(File.ReadAllBytes(Path.Combine(run, "Respaldo de Directorios", "docs.zip"))).Length);
            // A single file source is zipped under its name without extension, into a folder of
            // its own.
            Assert.Equal(new[] { "notes.txt" }, ZipEntries(File.ReadAllBytes(Path.Combine(run, "Respaldo de Archivos", "notes.zip"))));
            using (var ftp = Ftp())
            {
                var files = CloudFiles(ftp, name);
                // Only files under this run's folder are compared, by name and sorted; the dump is
                // left out here and checked by its path below.
                Assert.Equal(new[] { "docs.zip", "notes.zip", "photos.zip" }, files.Where(f => f.Contains(Path.GetFileName(run))).Select(Path.GetFileName).Where(f => !f.StartsWith("localapi_dump")).OrderBy(f => f));
                var dump = files.Single(f => Path.GetFileName(f).StartsWith("localapi_dump"));
                Assert.Contains("Respaldo de bases de datos MariaDB", dump);
                Assert.True(ftp.DownloadBytes(out var zip, files.Single(f => f.EndsWith("photos.zip"))));
                Assert.Equal(new[] { "c.txt" }, ZipEntries(zip));
                // In the cloud only the older seeded run, dated 2001 in its history entry, is
                // expected deleted; the 2002 folder stays.
                Assert.False(ftp.DirectoryExists("/" + name + "/old2001"));
                Assert.True(ftp.DirectoryExists("/" + name + "/old2002"));
            }

            // The mail found by the task name must carry the address set in
            // UseGeneralConfiguration as its recipient.
            Assert.Contains("X-RcptTo: ops@example.com", Mail("Tarea: " + name));
        }

        [Fact]
        public async Task FullCopyAddingCompaniesMailsTheMissingAdminPaqFolder()
        {
            var name = "s3a-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Of the two AdminPaq companies only beta has a folder on disk, so acme is the one
            // expected to fail.
            var config = NewTask(name, c => c.AutomaticAddCompanies = true);
            UseGeneralConfiguration(name);
            Write(Path.Combine(Root, name, "Empresas", "beta", "mgw00001.dbf"), "beta");
            foreach (var company in new[] { "acme", "beta" })
                new CompaniesService().Create(config.BackupConfigurationId, new CompanyCreate { CompanyName = company, Instance = "2", UserDb = Path.Combine(Root, name) + @"\Empresas\" + company, Type = "AdminPaq" });

            var (result, _, _) = await Run(BackupTypeEnum.FullDataBackup, config, name);

            var errors = result.ResultsList.SelectMany(r => r.ErrorsList).Select(e => e.Description).ToList();
            Assert.Contains("Error al crear el respaldo de la empresa acme de AdminPAQ/Factura.", errors);
            // The failure must come from the missing company folder, not from building the company
            // list.
            Assert.DoesNotContain(errors, e => e.Contains("lista de empresas"));
            Assert.Contains("No se encontró la ruta de la empresa", Mail("Tarea: " + name));
        }

        [Fact]
        public async Task FullCopyAndFolderSyncReportAShareThatCannotBeReached()
        {
            // UseGeneralConfiguration isn't called here, so both runs use whatever global settings
            // are stored at that moment.
            var share = @"\\fileserver\backups\daily";
            foreach (var type in new[] { BackupTypeEnum.FullDataBackup, BackupTypeEnum.DirectorySincronization })
            {
                var name = "share-" + Guid.NewGuid().ToString("N").Substring(0, 8);
                var config = NewTask(name);
                // sync is set only for the folder sync run, so each process gets a source of the
                // kind it handles.
                AddSource(config.BackupConfigurationId, share, FileType.Folder, sync: type == BackupTypeEnum.DirectorySincronization);

                var (result, _, _) = await Run(type, config, name);

                Assert.Contains(result.ResultsList.SelectMany(r => r.ErrorsList), e => e.Description.Contains("No fue posible conectar a") && e.Description.Contains(share));
            }
        }

        [Fact]
        public async Task CompressedFullCopyWithoutLocalCopySendsEachSourceAsItsOwnZip()
        {
            var name = "s3z-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Without EnableLocalBackup the expected cloud names differ from the first test's:
            // each source is its own .Zip with a capital Z, and a file keeps its extension
            // (contrato.pdf.Zip).
            var config = NewTask(name, c => c.CompressDirectories = true);
            UseGeneralConfiguration(name);
            AddSource(config.BackupConfigurationId, Path.GetDirectoryName(Write(Path.Combine(Root, name, "fotos", "a.txt"), "alpha")), FileType.Folder);
            AddSource(config.BackupConfigurationId, Write(Path.Combine(Root, name, "contrato.pdf"), "beta"), FileType.Archive);

            await Run(BackupTypeEnum.FullDataBackup, config, name);

            using (var ftp = Ftp())
            {
                var files = CloudFiles(ftp, name);
                Assert.Equal(new[] { "contrato.pdf.Zip", "fotos.Zip" }, files.Select(Path.GetFileName).OrderBy(f => f));
                Assert.True(ftp.DownloadBytes(out var zip, files.Single(f => f.EndsWith("fotos.Zip"))));
                // The folder's zip holds only its file name, not the fotos folder.
                Assert.Equal(new[] { "a.txt" }, ZipEntries(zip));
            }
        }

        [Fact]
        public async Task FullCopyStopsWhenCancelledAndReportsIt()
        {
            var name = "s3c-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var config = NewTask(name);
            UseGeneralConfiguration(name);
            AddSource(config.BackupConfigurationId, Path.GetDirectoryName(Write(Path.Combine(Root, name, "docs", "a.txt"), "alpha")), FileType.Folder);
            new BackupResourceService().Create(new BackupResourceCreateDto { TaskId = config.BackupConfigurationId, ResourceName = "shop", ResourceTypeId = (int)ResurceKindEnum.MariaDb, HostAddress = "127.0.0.1", HostPort = 3306, AccessUsername = "localapi", AccessPassword = "localapi-pw", DatabaseName = "localapi_dump" });

            // Cancelled on the first message about generating the database dump; afterwards the
            // task's cloud folder must be empty and a cancellation mail sent.
            var (_, messages, done) = await Run(BackupTypeEnum.FullDataBackup, config, name, cancelOn: "Generando respaldo de la base de datos");

            Assert.True(done.TaskCanceled);
            Assert.Contains("Se detuvo el proceso de respaldo a petición del usuario.", messages);
            using (var ftp = Ftp())
                Assert.Empty(CloudFiles(ftp, name));
            Assert.Contains("Subject: Respaldo cancelado por el usuario.", Mail("Tarea: " + name));
        }

        [Fact]
        public async Task FolderSyncSendsEverythingFirstThenOnlyTheChangedAndTheNewFile()
        {
            var name = "s4-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var config = NewTask(name);
            var folder = Path.Combine(Root, name, "work");
            var files = new[] { Write(Path.Combine(folder, "a.txt"), "uno"), Write(Path.Combine(folder, "b.txt"), "dos"), Write(Path.Combine(folder, "sub", "c.txt"), "tres") };
            AddSource(config.BackupConfigurationId, folder, FileType.Folder, sync: true);

            var (_, first, _) = await Run(BackupTypeEnum.DirectorySincronization, config, name);
            // The first run sends every file, all 3, and the counts appear in this progress
            // message.
            Assert.Contains("Se sincronizarán 3 archivos y 2 directorios", first);
            // The service holds the synced items for the source's directory id: files keyed by
            // full local path, folders listing only sub, not the source folder itself.
            var items = new ItemsDirectoryService(string.Empty, new DirectoriesService().Get(config.BackupConfigurationId).Single().DirectoryId, config.CloudDrive);
            Assert.Equal(files.OrderBy(f => f), items.GetListFilesByDirectoryId().Keys.OrderBy(f => f));
            Assert.Equal(new[] { Path.Combine(folder, "sub") }, items.GetListFoldersByDirectoryId().Keys);

            File.WriteAllText(files[0], "uno cambiado");
            // Pushing the write time a minute ahead keeps it later than the time recorded at the
            // first run, even when both writes fall in the same clock tick.
            File.SetLastWriteTime(files[0], DateTime.Now.AddMinutes(1));
            var added = Write(Path.Combine(folder, "sub", "d.txt"), "cuatro");
            var (_, second, _) = await Run(BackupTypeEnum.DirectorySincronization, config, name);

            // Only the changed a.txt and the new d.txt are sent now; the record then holds all
            // four paths.
            Assert.Contains("Se sincronizarán 2 archivos y 1 directorios", second);
            Assert.Equal(files.Concat(new[] { added }).OrderBy(f => f), items.GetListFilesByDirectoryId().Keys.OrderBy(f => f));
            using (var ftp = Ftp())
            {
                var cloudFiles = CloudFiles(ftp, name);
                Assert.Equal(new[] { "a.txt", "b.txt", "c.txt", "d.txt" }, cloudFiles.Select(Path.GetFileName).OrderBy(f => f));
                Assert.True(ftp.DownloadBytes(out var changed, cloudFiles.Single(f => f.EndsWith("/work/a.txt"))));
                // The cloud copy must hold the new text, so the changed file replaced the earlier
                // upload.
                Assert.Equal("uno cambiado", Encoding.UTF8.GetString(changed));
                Assert.Contains(cloudFiles, f => f.EndsWith("/work/sub/d.txt"));
            }
        }

        [Fact]
        public async Task FolderSyncSendsAChangedFileWhoseOldCopyIsGoneFromTheCloud()
        {
            var name = "s4g-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Google Drive is served here from folders under cloud-stub/google/<name> in the temp
            // path, with the task name as credential.
            var config = NewTask(name, c => { c.CloudDrive = CloudService.GoogleDrive; c.CloudCredential = name; });
            var file = Write(Path.Combine(Root, name, "work", "a.txt"), "uno");
            AddSource(config.BackupConfigurationId, Path.GetDirectoryName(file), FileType.Folder, sync: true);
            await Run(BackupTypeEnum.DirectorySincronization, config, name);

            // the user removes the copy from the cloud, then changes the file
            var cloud = Path.Combine(Path.GetTempPath(), "cloud-stub", "google", name);
            // Single() requires exactly one a.txt copy left by the first run.
            File.Delete(Directory.GetFiles(cloud, "a.txt", SearchOption.AllDirectories).Single());
            File.WriteAllText(file, "uno cambiado");
            File.SetLastWriteTime(file, DateTime.Now.AddMinutes(1));
            var (result, _, _) = await Run(BackupTypeEnum.DirectorySincronization, config, name);

            // Changing a file whose cloud copy is gone must give no error and upload the file
            // again with its new content.
            Assert.Empty(result.ResultsList.SelectMany(r => r.ErrorsList));
            Assert.Equal("uno cambiado", File.ReadAllText(Directory.GetFiles(cloud, "a.txt", SearchOption.AllDirectories).Single()));
        }

        [Fact]
        public async Task SoftRestaurantRunsToItsSqlServerDatabaseAndReportsItUnreachable()
        {
            var name = "s5-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var config = NewTask(name);
            UseGeneralConfiguration(name);
            // The instance uses SQL Server's host,port form, and the test name marks that server
            // as unreachable.
            new ScheduleService().CreateSqlDatabaseCreateList(config.BackupConfigurationId, new[] { new SqlDatabaseCreate { InstanceName = "localhost,1", DatabaseName = "softrestaurant", UserInstance = "sa", PasswordInstance = "pw" } });

            var (result, _, _) = await Run(BackupTypeEnum.RestauranWizardSQLBackup, config, name);

            // Single() asserts that the unreachable database is the only error.
            var error = result.ResultsList.SelectMany(r => r.ErrorsList).Single();
            Assert.Equal("La base de datos: softrestaurant no existe/está sin conexión en la instancia localhost,1.", error.Description);
            // A run that ends with errors mails a subject starting "Respaldo con problemas".
            Assert.Contains("Subject: Respaldo con problemas", Mail("Tarea: " + name));
        }
    }
}
