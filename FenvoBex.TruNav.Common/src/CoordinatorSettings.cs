/*
 * Keeps the machine settings loaded when the object is built, and fetches the user settings, user
 * view state and server settings from the data store the first time each property is read, caching
 * them after that. The save methods hand the cached objects back to the data store. Machine
 * settings are written to their own file. Custom notifications are handled differently from the
 * rest. CustomNotificationSet only keeps the object in memory, and SaveCustomNotifications writes
 * that kept object. CustomNotificationGet always reads from the data store and never returns the
 * kept object.
 */
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// Stores all coordinator settings: user settings, machine settings and server settings.
    /// 
    /// Note: SettingsMachine is loaded when the class instance is created.
    /// SettingsUser, the user view state and SettingsServer are loaded on demand.
    /// </summary>
    public class CoordinatorSettings
    {
        private CoordinatorDataStore _coordinatorDataStore;

        private SettingsMachine _machine;
        private SettingsUser _user;

        private ViewStateUser _userViewState;
        
        private SettingsServer _server;
        private SettingsCustomNotification _notifications;

        public CoordinatorSettings(CoordinatorDataStore coordinatorDataStore)
        {
            _coordinatorDataStore = coordinatorDataStore;
            // SettingsMachine.Load shows a message box, logs and rethrows when the file is missing
            // or unreadable, so in that case this constructor fails.
            _machine = SettingsMachine.Load();
        }

        public SettingsMachine Machine
        {
            get
            {
                return _machine;
            }
        }
        
        public SettingsUser User
        {
            get
            {
                // The load is cached only when it returns non-null. A null result makes the next
                // read call the data store again.
                if (_user == null)
                {
                    _user = _coordinatorDataStore.SettingsUserLoad();
                }
                return _user;
            }
        }

        public ViewStateUser UserViewState
        {
            get
            {
                if (_userViewState == null)
                {
                    _userViewState = _coordinatorDataStore.ViewStateUserLoad();
                }
                return _userViewState;
            }
        }

        public SettingsServer Server
        {
            get
            {
                if (_server == null)
                {
                    _server = _coordinatorDataStore.SettingsServerLoad();
                }
                return _server;
            }
        }
        
        /// <summary>
        /// Errors from Machine.Save are logged inside SettingsMachine and not rethrown, so this
        /// call does not report a failed machine-settings write.
        /// </summary>
        public void Save()
        {
            _coordinatorDataStore.SettingsUserSave();
            _coordinatorDataStore.SettingsServerSave();
            Machine.Save();
        }

        public void SaveUserState()
        {
            _coordinatorDataStore.ViewStateUserSave();
        }

        public void SettingsServerSave()
        {
            // Passes the cached field directly, so it holds settings only after Server or
            // RefreshServerSetting has been used.
            _coordinatorDataStore.SettingsServerSave(_server);
        }

        public void RefreshServerSetting()
        {
            // Replaces the cache unconditionally, so edits made through Server that were not saved
            // are lost.
            _server = _coordinatorDataStore.RefreshSettingsServer();
        }

        public void CustomNotificationSet(SettingsCustomNotification settingsCustomNotification)
        {
            // Only keeps the object in memory; nothing is written until SaveCustomNotifications is
            // called.
            _notifications = settingsCustomNotification;
        }

        public SettingsCustomNotification CustomNotificationGet()
        {
            // Reads from the data store each time, not the object passed to CustomNotificationSet.
            return _coordinatorDataStore.CustomNotificationGet();
        }

        public void SaveCustomNotifications()
        {
            _coordinatorDataStore.SettingsCustomNotificationSave(_notifications);
        }
    }
}
