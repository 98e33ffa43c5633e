/*
 * Keeps one lazily created instance of each page and window view model, so every caller that reads
 * the same property gets the same object. Each view model has a private backing field that stays
 * null until its creating getter is first read; that getter builds the object then and returns the
 * stored reference on every later read. Most view models also have a Last-prefixed getter that
 * only reads the field, so callers can check for an instance or reuse it without causing one to be
 * built. Nothing in the class clears a field, so each instance lives as long as the locator that
 * created it.
 */
using TS.MvvmLight;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager
{
    /// <summary>
    /// The cache fields are instance fields, not static, so two locator objects would each build
    /// and hold their own separate set of view models.
    /// </summary>
    public class ViewModelLocator : BindBase
    {
        /// <summary>
        /// The constructor builds nothing, so the cost of each view model is paid only when its
        /// property is first read.
        /// </summary>
        public ViewModelLocator()
        {
        }


        #region field

        /// <summary>
        /// Each field below caches one view model and is assigned only inside its own creating
        /// getter; null means that page has not yet been requested through this locator.
        /// </summary>
        private MainWindowVM _mainWindowVM = null;
        private MigrationChoosePageVM _migrationChooseVM = null;
        private SystemMigrationPageVM _systemMigrationVM = null;
        private WinAppMigrationPageVM _winAppMigrationVM = null;
        private PartitionManagerSingleTaskVM _partitionManagerSingleTaskVM = null;
        private CloneAndMigrateMenuVM     _cloneAndMigrateMenuVM = null;
        private CloneSystemDiskVM         _cloneSystemDiskVM = null;
        private CloneDataDiskVM           _cloneDataDiskVM = null;
        private ClonePartitionPageVM _clonePartitionVM = null;
        private FormatConversionPageVM _formatConversionVM = null;
        private PEBurnPageVM _peBurnVM = null;
        private PEGuidePageVM _peGuideVM = null;
        private PartitionRepairMenuVM _partitionRepairMenuVM = null;
        private FindOrRecoveryPartitionVM _findOrRecoveryPartitionVM = null;
        private RepairPartitionVM     _repairPartitionVM = null;
        private RepairUefiVM          _repairUefiVM = null;
        private PEBurnISOVM          _peBurnISOVM = null;
        private DiskDataParseVM       _diskDataParseVM = null;
        private WindowsUpgradeVM      _windowsUpgradeVM = null;

        /// <summary>
        /// The backup, Windows-operation, BitLocker and cleanup view models follow the same rule:
        /// null until their creating getter runs, then fixed for the locator's lifetime.
        /// </summary>
        private BackupMainPageVM               _backupMainVM = null;
        private BackupSystemPageVM             _backupSystemVM = null;
        private BackupFilesPageVM              _backupFilesVM = null;
        private BackupDiskOrPartitionPageVM    _backupDiskOrPartitionVM = null;
        private BackupRestorePEPageVM          _backupRestorePEVM = null;
        private WindowsOperateMenuPageVM       _windowsOperateMenuVM = null;
        private WindowsInstallToDiskPageVM     _windowsInstallToDiskVM = null;
        private DiskBitLockerScanUnlockPageVM  _diskBitLockerScanUnlockVM = null;
        private WindowsGarbageCleanPageVM      _windowsGarbageCleanVM = null;

        /// <summary>
        /// Cache for the OEM-point repair page, filled only by RepairOemPointPage.
        /// </summary>
        private RepairOemPointPageVM _repairOemPointVM = null;
        #endregion

        #region vm
        /// <summary>
        /// Read-only peek at the main window view model: unlike Main it never constructs one, so it
        /// returns null if Main has not been read yet.
        /// </summary>
        public MainWindowVM LastMain
        {
            get
            {
                return _mainWindowVM;
            }
        }

        /// <summary>
        /// Peek for the PE burn page, placed early but reading the same field that PEBurn fills
        /// further down, so both return one instance once PEBurn has run.
        /// </summary>
        public PEBurnPageVM LastPEBurn
        {
            get
            {
                return _peBurnVM;
            }
        }

        /// <summary>
        /// First read finds the field null, constructs MainWindowVM and stores it; later reads skip
        /// construction. For example, reading LastMain, then Main, then LastMain gives null, a new
        /// object, and that same object again.
        /// </summary>
        public MainWindowVM Main
        {
            get
            {
                if (_mainWindowVM == null)
                    _mainWindowVM = new MainWindowVM();

                return _mainWindowVM;
            }
        }


        public MigrationChoosePageVM LastMigrationChoose
        {
            get
            {
                return _migrationChooseVM;
            }
        }

        /// <summary>
        /// Same lazy pattern as Main: a view bound here and code that later reads
        /// LastMigrationChoose see one shared object.
        /// </summary>
        public MigrationChoosePageVM MigrationChoose
        {
            get
            {
                if (_migrationChooseVM == null)
                    _migrationChooseVM = new MigrationChoosePageVM();

                return _migrationChooseVM;
            }
        }

        public SystemMigrationPageVM LastSystemMigration
        {
            get
            {
                return _systemMigrationVM;
            }
        }

        /// <summary>
        /// Builds the system migration view model at most once per locator; any state held in it is
        /// kept across repeated reads because the field is never reset.
        /// </summary>
        public SystemMigrationPageVM SystemMigration
        {
            get
            {
                if (_systemMigrationVM == null)
                    _systemMigrationVM = new SystemMigrationPageVM();

                return _systemMigrationVM;
            }
        }

        public WinAppMigrationPageVM LastWinAppMigration
        {
            get
            {
                return _winAppMigrationVM;
            }
        }

        /// <summary>
        /// Creates the app migration view model on first access; LastWinAppMigration returns null
        /// until this has run once.
        /// </summary>
        public WinAppMigrationPageVM WinAppMigration
        {
            get
            {
                if (_winAppMigrationVM == null)
                    _winAppMigrationVM = new WinAppMigrationPageVM();

                return _winAppMigrationVM;
            }
        }

        public PartitionManagerSingleTaskVM LastPartitionManagerSingleTask
        {
            get
            {
                return _partitionManagerSingleTaskVM;
            }
        }

        /// <summary>
        /// Only this getter creates the single-task partition view model; its Last peek depends on
        /// this having been read first.
        /// </summary>
        public PartitionManagerSingleTaskVM PartitionManagerSingleTask
        {
            get
            {
                if (_partitionManagerSingleTaskVM == null)
                    _partitionManagerSingleTaskVM = new PartitionManagerSingleTaskVM();

                return _partitionManagerSingleTaskVM;
            }
        }

        public CloneAndMigrateMenuVM LastCloneAndMigrateMenu
        {
            get
            {
                return _cloneAndMigrateMenuVM;
            }
        }

        /// <summary>
        /// Menu view model for clone and migrate, created on first read and shared by every later
        /// read.
        /// </summary>
        public CloneAndMigrateMenuVM CloneAndMigrateMenu
        {
            get
            {
                if (_cloneAndMigrateMenuVM == null)
                    _cloneAndMigrateMenuVM = new CloneAndMigrateMenuVM();

                return _cloneAndMigrateMenuVM;
            }
        }

        public CloneSystemDiskVM LastCloneSystemDisk
        {
            get
            {
                return _cloneSystemDiskVM;
            }
        }

        /// <summary>
        /// The system-disk clone view model is built here on first read; until then
        /// LastCloneSystemDisk yields null.
        /// </summary>
        public CloneSystemDiskVM CloneSystemDisk
        {
            get
            {
                if (_cloneSystemDiskVM == null)
                    _cloneSystemDiskVM = new CloneSystemDiskVM();

                return _cloneSystemDiskVM;
            }
        }

        public CloneDataDiskVM LastCloneDataDisk
        {
            get
            {
                return _cloneDataDiskVM;
            }
        }

        /// <summary>
        /// The data-disk clone view model is kept apart from the system-disk one, each in its own
        /// field and created independently.
        /// </summary>
        public CloneDataDiskVM CloneDataDisk
        {
            get
            {
                if (_cloneDataDiskVM == null)
                    _cloneDataDiskVM = new CloneDataDiskVM();

                return _cloneDataDiskVM;
            }
        }

        public ClonePartitionPageVM LastClonePartition
        {
            get
            {
                return _clonePartitionVM;
            }
        }

        /// <summary>
        /// Returns the cached partition clone view model, constructing it only when the field is
        /// still null.
        /// </summary>
        public ClonePartitionPageVM ClonePartition
        {
            get
            {
                if (_clonePartitionVM == null)
                    _clonePartitionVM = new ClonePartitionPageVM();

                return _clonePartitionVM;
            }
        }

        /// <summary>
        /// Peek named LastFormatConver, paired with FormatConver below; both use
        /// _formatConversionVM.
        /// </summary>
        public FormatConversionPageVM LastFormatConver
        {
            get
            {
                return _formatConversionVM;
            }
        }

        /// <summary>
        /// First read constructs FormatConversionPageVM; the name FormatConver is what callers bind
        /// to, not the field's name.
        /// </summary>
        public FormatConversionPageVM FormatConver
        {
            get
            {
                if (_formatConversionVM == null)
                    _formatConversionVM = new FormatConversionPageVM();

                return _formatConversionVM;
            }
        }

        /// <summary>
        /// Fills the field that LastPEBurn, declared near the top, also reads.
        /// </summary>
        public PEBurnPageVM PEBurn
        {
            get
            {
                if (_peBurnVM == null)
                    _peBurnVM = new PEBurnPageVM();

                return _peBurnVM;
            }
        }

        /// <summary>
        /// PEGuide has no Last-prefixed peek, so reading it is the only way to reach this view
        /// model here, and that read always creates it if absent.
        /// </summary>
        public PEGuidePageVM PEGuide
        {
            get
            {
                if (_peGuideVM == null)
                    _peGuideVM = new PEGuidePageVM();

                return _peGuideVM;
            }
        }

        public PartitionRepairMenuVM LastPartitionRepairMenu
        {
            get
            {
                return _partitionRepairMenuVM;
            }
        }

        /// <summary>
        /// The partition repair menu view model is created lazily and kept; the repair pages below
        /// have separate caches.
        /// </summary>
        public PartitionRepairMenuVM PartitionRepairMenu
        {
            get
            {
                if (_partitionRepairMenuVM == null)
                    _partitionRepairMenuVM = new PartitionRepairMenuVM();

                return _partitionRepairMenuVM;
            }
        }

        public FindOrRecoveryPartitionVM LastFindOrRecoveryPartition
        {
            get
            {
                return _findOrRecoveryPartitionVM;
            }
        }

        /// <summary>
        /// Creates the find-or-recover view model once and returns the stored reference afterwards.
        /// </summary>
        public FindOrRecoveryPartitionVM FindOrRecoveryPartition
        {
            get
            {
                if (_findOrRecoveryPartitionVM == null)
                    _findOrRecoveryPartitionVM = new FindOrRecoveryPartitionVM();

                return _findOrRecoveryPartitionVM;
            }
        }

        public RepairPartitionVM LastRepairPartition
        {
            get
            {
                return _repairPartitionVM;
            }
        }

        /// <summary>
        /// Lazily builds the partition repair view model, independent of RepairUefi and the repair
        /// menu.
        /// </summary>
        public RepairPartitionVM RepairPartition
        {
            get
            {
                if (_repairPartitionVM == null)
                    _repairPartitionVM = new RepairPartitionVM();

                return _repairPartitionVM;
            }
        }

        public RepairUefiVM LastRepairUefi
        {
            get
            {
                return _repairUefiVM;
            }
        }

        /// <summary>
        /// UEFI repair view model, built on first read; LastRepairUefi stays null until then.
        /// </summary>
        public RepairUefiVM RepairUefi
        {
            get
            {
                if (_repairUefiVM == null)
                    _repairUefiVM = new RepairUefiVM();

                return _repairUefiVM;
            }
        }

        public PEBurnISOVM LastPEBurnISO
        {
            get
            {
                return _peBurnISOVM;
            }
        }

        /// <summary>
        /// The ISO burn view model is cached separately from PEBurn, so the two pages do not share
        /// state through this locator.
        /// </summary>
        public PEBurnISOVM PEBurnISO
        {
            get
            {
                if (_peBurnISOVM == null)
                    _peBurnISOVM = new PEBurnISOVM();

                return _peBurnISOVM;
            }
        }

        public DiskDataParseVM LastDiskDataParse
        {
            get
            {
                return _diskDataParseVM;
            }
        }

        /// <summary>
        /// Creates the disk data parsing view model on demand and reuses it on later reads.
        /// </summary>
        public DiskDataParseVM DiskDataParse
        {
            get
            {
                if (_diskDataParseVM == null)
                    _diskDataParseVM = new DiskDataParseVM();

                return _diskDataParseVM;
            }
        }

        public WindowsUpgradeVM LastWindowsUpgrade
        {
            get
            {
                return _windowsUpgradeVM;
            }
        }

        /// <summary>
        /// Builds the upgrade view model on first access; afterwards the same instance is returned.
        /// </summary>
        public WindowsUpgradeVM WindowsUpgrade
        {
            get
            {
                if (_windowsUpgradeVM == null)
                    _windowsUpgradeVM = new WindowsUpgradeVM();

                return _windowsUpgradeVM;
            }
        }

        public BackupMainPageVM LastBackupMain
        {
            get
            {
                return _backupMainVM;
            }
        }
        /// <summary>
        /// Entry page of the backup group, created lazily; the sub-pages below each have their own
        /// field.
        /// </summary>
        public BackupMainPageVM BackupMain
        {
            get
            {
                if (_backupMainVM == null)
                    _backupMainVM = new BackupMainPageVM();

                return _backupMainVM;
            }
        }

        public BackupSystemPageVM LastBackupSystem
        {
            get
            {
                return _backupSystemVM;
            }
        }

        /// <summary>
        /// The system backup view model is constructed only on the first read of this property.
        /// </summary>
        public BackupSystemPageVM BackupSystem
        {
            get
            {
                if (_backupSystemVM == null)
                    _backupSystemVM = new BackupSystemPageVM();

                return _backupSystemVM;
            }
        }

        public BackupFilesPageVM LastBackupFiles
        {
            get
            {
                return _backupFilesVM;
            }
        }
        /// <summary>
        /// Returns the file backup view model, creating it if the field is still null.
        /// </summary>
        public BackupFilesPageVM BackupFiles
        {
            get
            {
                if (_backupFilesVM == null)
                    _backupFilesVM = new BackupFilesPageVM();

                return _backupFilesVM;
            }
        }

        public BackupDiskOrPartitionPageVM LastBackupDiskOrPartition
        {
            get
            {
                return _backupDiskOrPartitionVM;
            }
        }
        /// <summary>
        /// Disk-or-partition backup view model, built once and then shared.
        /// </summary>
        public BackupDiskOrPartitionPageVM BackupDiskOrPartition
        {
            get
            {
                if (_backupDiskOrPartitionVM == null)
                    _backupDiskOrPartitionVM = new BackupDiskOrPartitionPageVM();

                return _backupDiskOrPartitionVM;
            }
        }

        public BackupRestorePEPageVM LastBackupRestorePE
        {
            get
            {
                return _backupRestorePEVM;
            }
        }

        /// <summary>
        /// Creates the restore-PE backup view model the first time it is read.
        /// </summary>
        public BackupRestorePEPageVM BackupRestorePE
        {
            get
            {
                if (_backupRestorePEVM == null)
                    _backupRestorePEVM = new BackupRestorePEPageVM();

                return _backupRestorePEVM;
            }
        }

        public WindowsOperateMenuPageVM LastWindowsOperateMenuPage
        {
            get
            {
                return _windowsOperateMenuVM;
            }
        }

        /// <summary>
        /// Menu view model for Windows operations, lazily constructed and then reused.
        /// </summary>
        public WindowsOperateMenuPageVM WindowsOperateMenuPage
        {
            get
            {
                if (_windowsOperateMenuVM == null)
                    _windowsOperateMenuVM = new WindowsOperateMenuPageVM();

                return _windowsOperateMenuVM;
            }
        }

        public WindowsInstallToDiskPageVM LastWindowsInstallToDiskPage
        {
            get
            {
                return _windowsInstallToDiskVM;
            }
        }

        /// <summary>
        /// The install-to-disk view model is built only when this getter is first read.
        /// </summary>
        public WindowsInstallToDiskPageVM WindowsInstallToDiskPage
        {
            get
            {
                if (_windowsInstallToDiskVM == null)
                    _windowsInstallToDiskVM = new WindowsInstallToDiskPageVM();

                return _windowsInstallToDiskVM;
            }
        }

        public DiskBitLockerScanUnlockPageVM LastDiskBitLockerScanUnlockPage
        {
            get
            {
                return _diskBitLockerScanUnlockVM;
            }
        }

        /// <summary>
        /// The BitLocker scan and unlock view model is created on first access;
        /// LastDiskBitLockerScanUnlockPage is null before that.
        /// </summary>
        public DiskBitLockerScanUnlockPageVM DiskBitLockerScanUnlockPage
        {
            get
            {
                if (_diskBitLockerScanUnlockVM == null)
                    _diskBitLockerScanUnlockVM = new DiskBitLockerScanUnlockPageVM();

                return _diskBitLockerScanUnlockVM;
            }
        }

        public WindowsGarbageCleanPageVM LastWindowsGarbageCleanPage
        {
            get
            {
                return _windowsGarbageCleanVM;
            }
        }

        /// <summary>
        /// Cleanup page view model, constructed lazily and kept for the locator's lifetime.
        /// </summary>
        public WindowsGarbageCleanPageVM WindowsGarbageCleanPage
        {
            get
            {
                if (_windowsGarbageCleanVM == null)
                    _windowsGarbageCleanVM = new WindowsGarbageCleanPageVM();

                return _windowsGarbageCleanVM;
            }
        }

        public RepairOemPointPageVM LastRepairOemPointPage
        {
            get
            {
                return _repairOemPointVM;
            }
        }

        /// <summary>
        /// Last lazy getter; it fills _repairOemPointVM so LastRepairOemPointPage can return it.
        /// </summary>
        public RepairOemPointPageVM RepairOemPointPage
        {
            get
            {
                if (_repairOemPointVM == null)
                    _repairOemPointVM = new RepairOemPointPageVM();

                return _repairOemPointVM;
            }
        }

        /// <summary>
        /// The program's main window.
        /// </summary>
        public MainWindow MainWindow
        {
            get
            {
                // Not cached: each read casts whatever the running WPF Application reports as its
                // main window. It yields null if no main window is set, throws
                // InvalidCastException if that window is another type, and throws
                // NullReferenceException when Application.Current is null.
                return (MainWindow)System.Windows.Application.Current.MainWindow;
            }
        }
        #endregion
    }
}
