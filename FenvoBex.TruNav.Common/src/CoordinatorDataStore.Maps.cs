/*
 * Keeps the coordinator's in-memory map folders, maps and notification history in step with the
 * database, using DataAdapter and the typed DataStore tables. Folder and map lists are built
 * lazily from table rows and cached in _mapFolders and _maps. Both refresh methods clear and
 * repopulate a table, update cached objects in place by id, drop those whose rows vanished, and
 * then reapply user permissions. Folder and map writes call DataAdapter before changing the local
 * table, while notification rows are added locally first and written afterwards. Lookup
 * dictionaries of permissioned devices, cameras and access-control panels decide which history
 * rows the current user may see.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using FenvoBex.Hal;
using Encoder = FenvoBex.Hal.Encoder;
using System.Text;
using System.Data;
using System.Drawing.Imaging;


namespace FenvoBex.TruNav.Common
{
    public partial class CoordinatorDataStore  
    {
        /// <summary>
        /// Reads the combined server string from DataAdapter and splits it at the first '|' into
        /// server name and backup folder. It then cuts the server name at its first backslash so a
        /// named instance is dropped. For example "SRV01\SQLEXPRESS|D:\Backups" gives serverName
        /// "SRV01" and backupFolder "D:\Backups". When there is no '|', or it is the first
        /// character, both outputs are empty strings.
        /// </summary>
        public void DatabaseGetLocationInformation(out string serverName, out string backupFolder)
        {
            string path = DataAdapter.DatabaseGetSqlServerInformation();
            int separatorIndex = path.IndexOf('|');
            if (separatorIndex > 0)
            {
                serverName = path.Substring(0, separatorIndex);
                backupFolder = path.Substring(separatorIndex + 1);

                // parse out the instance name if it exists.
                separatorIndex = serverName.IndexOf(@"\");
                // A backslash at index 0 fails the > 0 test, so in that case the server name is
                // kept whole.
                if (separatorIndex > 0)
                {
                    serverName = serverName.Substring(0, separatorIndex);
                }
            }
            else
            {
                serverName = string.Empty;
                backupFolder = string.Empty;
            }
        }

        /// <summary>
        /// Runs the same parse as DatabaseGetLocationInformation on the same DataAdapter value, so
        /// for any input both methods return identical results.
        /// </summary>
        public void DatabaseGetSqlServerInformation(out string serverName, out string backupFolder)
        {
            string path = DataAdapter.DatabaseGetSqlServerInformation();
            int separatorIndex = path.IndexOf('|');
            if (separatorIndex > 0)
            {
                serverName = path.Substring(0, separatorIndex);
                backupFolder = path.Substring(separatorIndex + 1);

                // parse out the instance name if it exists.
                separatorIndex = serverName.IndexOf(@"\");
                if (separatorIndex > 0)
                {
                    serverName = serverName.Substring(0, separatorIndex);
                }
            }
            else
            {
                serverName = string.Empty;
                backupFolder = string.Empty;
            }
        }

        /// <summary>
        /// Lazily builds the folder cache from the current MapFolder rows on first access and
        /// returns the same list afterwards. The refresh, add and delete methods change this list
        /// in place rather than replacing it. Each folder's Parent is a separate object built by
        /// MapFolderGet, not the cached instance, so folders are compared by Id.
        /// </summary>
        public List<MapFolder> MapFolders
        {
            get
            {
                if (_mapFolders != null)
                {
                    return _mapFolders;
                }

                _mapFolders = new List<MapFolder>();

                lock (DataStore)
                {
                    foreach (DataStore.MapFolderRow row in DataStore.MapFolder.Rows)
                    {
                        MapFolder mapFolder = MapFolderCreate(row);
                        _mapFolders.Add(mapFolder);
                    }
                }

                return _mapFolders;
            }
        }

        /// <summary>
        /// Reloads the MapFolder table and reconciles the cache against it while holding the
        /// DataStore lock. Folder objects that are already cached are updated in place, so
        /// references held elsewhere stay valid. Only ids seen for the first time get new objects.
        /// </summary>
        public void MapFoldersRefresh()
        {
            lock (DataStore)
            {
                // Clearing first means rows deleted in the database do not survive the repopulate,
                // and the cache is then pruned against this fresh table.
                DataStore.MapFolder.Clear();
                DataAdapter.MapFoldersPopulate();

                foreach (DataStore.MapFolderRow mapFolderRow in DataStore.MapFolder.Rows)
                {
                    MapFolder mapFolder;

                    // Matching is by MapFolderId. For a known id the Parent is rebuilt from the
                    // table, and a null ParentFolderId makes the folder top-level.
                    if (ContainsMapFolder(mapFolderRow.MapFolderId))
                    {
                        mapFolder = GetMapFolder(mapFolderRow.MapFolderId);
                        mapFolder.Title = mapFolderRow.Title;
                        mapFolder.Parent = mapFolderRow.IsParentFolderIdNull() ? null : MapFolderGet(mapFolderRow.ParentFolderId);
                    }
                    else
                    {
                        mapFolder = MapFolderGet(mapFolderRow.MapFolderId);
                        MapFolders.Add(mapFolder);
                    }
                }
                // Pruning runs after the loop, so every cached folder, including ones just added,
                // is checked against the reloaded table.
                RemoveDeletedMapFolders(MapFolders);
                UpdateMapFolders(MapFolders);

                // Must apply user permissions to folders after the folders are refreshed
                CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
            }
        }

        /// <summary>
        /// Walks a snapshot array because MapFoldersRefresh passes MapFolders itself, and removing
        /// from a list while enumerating it throws InvalidOperationException.
        /// </summary>
        private void RemoveDeletedMapFolders(List<MapFolder> newFolders)
        {
            foreach (MapFolder folder in newFolders.ToArray())
            {
                if (!MapFolderTableContains(folder.Id))
                {
                    MapFolders.Remove(folder);
                }
            }
        }

        /// <summary>
        /// A folder counts as present when the local MapFolder table has a row with its id, found
        /// through a DataTable.Select lookup.
        /// </summary>
        private bool MapFolderTableContains(int mapFolderId)
        {
            return MapFolderGetRow(mapFolderId) != null;
        }

        private void UpdateMapFolders(List<MapFolder> newFolders)
        {
            foreach (MapFolder mapFolder in newFolders)
            {
                UpdateMapFolder(mapFolder);
            }
        }

        /// <summary>
        /// Copies Title and Parent onto the cached folder with the same id; ids not in the cache
        /// are ignored.
        /// </summary>
        private void UpdateMapFolder(MapFolder newFolder)
        {
            MapFolder oldFolder = GetMapFolder(newFolder.Id);
            if (oldFolder == null)
            {
                return;
            }
            oldFolder.Title = newFolder.Title;
            oldFolder.Parent = newFolder.Parent;
            
        }

        /// <summary>
        /// Linear search of the cache that returns the first folder with the id, or null. Unlike
        /// MapFolderGet, it returns the shared cached instance rather than building a new one.
        /// </summary>
        private MapFolder GetMapFolder(int mapFolderId)
        {
            foreach (MapFolder folder in MapFolders)
            {
                if (folder.Id == mapFolderId)
                {
                    return folder;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a folder object from a row and returns null for a null row. Its Parent chain is
        /// built recursively from the table through MapFolderGet, so each ancestor becomes a new
        /// object.
        /// </summary>
        public MapFolder MapFolderCreate(DataStore.MapFolderRow row)
        {
            if (row == null)
            {
                return null;
            }
            MapFolder mapFolder = new MapFolder
            {
                Id = row.MapFolderId,
                Parent = (row.IsParentFolderIdNull()) ? null : MapFolderGet(row.ParentFolderId),
                Title = row.Title,
            };
            return mapFolder;
        }
     
        /// <summary>
        /// A null parent means the root, so the top-level folders are returned. Otherwise the
        /// result is a new list of cached folders whose Parent has the same Id, so callers may
        /// change MapFolders while iterating it, as MapFolderDelete does.
        /// </summary>
        public List<MapFolder> MapFolderGetChildren(MapFolder parentMapFolder)
        {
            if (parentMapFolder == null)
            {
                return MapFolderGetTopLevel();
            }

            var mapFolders = new List<MapFolder>();
            foreach (MapFolder folder in MapFolders)
            {
                if (folder.Parent != null && folder.Parent.Id == parentMapFolder.Id)
                {
                    mapFolders.Add(folder);
                }
            }
            return mapFolders;
        }

        /// <summary>
        /// Top-level folders are the cached ones with no Parent. MapFolderCreate and MapFolderGet
        /// produce these when ParentFolderId is database null.
        /// </summary>
        public List<MapFolder> MapFolderGetTopLevel()
        {
            var mapFolders = new List<MapFolder>();
            foreach (MapFolder folder in MapFolders)
            {
                if (folder.Parent == null)
                {
                    mapFolders.Add(folder);
                }
            }
            return mapFolders;
        }

        /// <summary>
        /// Unlike GetMapFolder, this reads the table rather than the cache and returns a new
        /// MapFolder on every call, or null when the id has no row. Parents are resolved
        /// recursively until a row has a null ParentFolderId or points at a missing row. In the
        /// second case the folder appears with a null Parent.
        /// </summary>
        public MapFolder MapFolderGet(int mapFolderId)
        {
            DataStore.MapFolderRow row = MapFolderGetRow(mapFolderId);
            if (row == null)
            {
                return null;
            }
            MapFolder mapFolder = new MapFolder
            {
                Id = row.MapFolderId,
                Parent = row.IsParentFolderIdNull() ? null : MapFolderGet(row.ParentFolderId),
                Title = row.Title
            };
            return mapFolder;
        }

        /// <summary>
        /// Filters the local table with a DataTable.Select expression and returns the first
        /// matching row cast to the typed row, or null when nothing matches.
        /// </summary>
        public DataStore.MapFolderRow MapFolderGetRow(int mapFolderId)
        {
            lock (DataStore)
            {
                DataRow[] rows = DataStore.MapFolder.Select(String.Format("MapFolderId={0}", mapFolderId));
                if (rows == null)
                {
                    return null;
                }
                if (rows.Length == 0)
                {
                    return null;
                }
                return rows[0] as DataStore.MapFolderRow;
            }
        }

        /// <summary>
        /// Stamps the new row with the current user and time, gets the folder's id from the
        /// database insert, and then adds the row locally. ParentFolderId is not assigned for a
        /// folder without a Parent.
        /// </summary>
        public void MapFolderAdd(MapFolder mapFolder)
        {
            lock (DataStore)
            {
                DataStore.MapFolderRow mapFolderRow = DataStore.MapFolder.NewMapFolderRow();
                mapFolderRow.Title = mapFolder.Title;
                if (mapFolder.Parent != null)
                {
                    mapFolderRow.ParentFolderId = mapFolder.Parent.Id;
                }
                mapFolderRow._RlmDateTime = DateTime.Now;
                mapFolderRow._RlmUserName = UserName;

                // The id comes back from DataAdapter before the row joins the local table, so if
                // the insert throws, neither the table nor the cache changes.
                mapFolder.Id = DataAdapter.MapFolderAdd(mapFolderRow);
                DataStore.MapFolder.AddMapFolderRow(mapFolderRow);
                // AcceptChanges marks the new row Unchanged, so it is not treated as a pending
                // insert afterwards.
                DataStore.MapFolder.AcceptChanges();

                MapFolders.Add(mapFolder);
            }
        }

        /// <summary>
        /// Finds the local row for the folder's id and throws when it is missing. It then copies
        /// parent and title into the row, writes it through DataAdapter and accepts the local
        /// changes.
        /// </summary>
        public void MapFolderUpdate(MapFolder mapFolder)
        {
            lock (DataStore)
            {
                DataStore.MapFolderRow mapFolderRow = MapFolderGetRow(mapFolder.Id);
                if (mapFolderRow == null)
                {
                    throw new Exception("MapFolder not found");
                }

                // A null Parent is stored as a database-null ParentFolderId, which MapFolderGet
                // and MapFolderCreate read back as a top-level folder.
                if (mapFolder.Parent == null)
                {
                    mapFolderRow.SetParentFolderIdNull();
                }
                else
                {
                    mapFolderRow.ParentFolderId = mapFolder.Parent.Id;
                }

                mapFolderRow.Title = mapFolder.Title;
                mapFolderRow._RlmUserName = UserName;

                DataAdapter.MapFolderUpdate(mapFolderRow);
                DataStore.MapFolder.AcceptChanges();
            }
        }

        /// <summary>
        /// Deletes depth-first: first the folder's maps, then each child folder recursively, then
        /// the folder's own database record, local row and cache entry. If a child row were left
        /// behind, MapFolderGet would find no row for its ParentFolderId and show that child as
        /// top-level. The missing-row check runs before anything is deleted. The DataStore lock is
        /// held only for the final step, and the recursive calls take their own locks.
        /// </summary>
        public void MapFolderDelete(MapFolder mapFolder)
        {
            DataStore.MapFolderRow mapFolderRow = MapFolderGetRow(mapFolder.Id);
            if (mapFolderRow == null)
            {
                throw new Exception("MapFolder not found");
            }

            // MapsGetInFolder returns a new list, so MapDelete can remove entries from Maps during
            // this loop.
            foreach (Map map in MapsGetInFolder(mapFolder))
            {
                MapDelete(map);
            }

            foreach (MapFolder childFolder in MapFolderGetChildren(mapFolder))
            {
                MapFolderDelete(childFolder);
            }
            lock (DataStore)
            {
                DataAdapter.MapFolderDelete(mapFolder.Id);
                DataStore.MapFolder.RemoveMapFolderRow(mapFolderRow);
                MapFolders.Remove(mapFolder);
                DataStore.MapFolder.AcceptChanges();
            }
        }

        /// <summary>
        /// Checks the cache, not the table, by a linear scan; reading MapFolders builds the cache
        /// if it has not been built yet.
        /// </summary>
        public bool ContainsMapFolder(int folderId)
        {
            foreach (MapFolder mapFolder in MapFolders)
            {
                if (mapFolder.Id == folderId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Does nothing when no user is set. Folders are refreshed first because MapsRefresh
        /// resolves each map's Parent with MapFolderGet, which reads the MapFolder table that this
        /// step reloads.
        /// </summary>
        public void MapFoldersAndMapsRefresh()
        {
            if (CurrentUser == null)
            {
                return;
            }

            // Each refresh reloads its table and applies user permissions afterwards
            MapFoldersRefresh();
            MapsRefresh();
        }

        /// <summary>
        /// Compares titles exactly and case-sensitively, unlike MapTitleExists, which trims and
        /// ignores case. For example "Lobby" and "lobby " count as different folder titles but the
        /// same map title.
        /// </summary>
        public bool MapFolderTitleExists(string title)
        {
            foreach (MapFolder mapFolder in MapFolders)
            {
                if (mapFolder.Title == title)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Encapsulates the thread safe creation of the collection of all maps
        /// </summary>
        public List<Map> Maps
        {
            // Any failure while building the list clears _maps so the next access starts over. The
            // failure is rethrown wrapped, with the original as the inner exception.
            get
            {
                try
                {
                    return MapsDoGet();
                }
                catch (Exception ex)
                {
                    _maps = null;
                    throw new Exception(String.Format("Couldn't retrieve Maps from database. Details: {0}", ex.Message), ex);
                }
            }
        }

        /// <summary>
        /// Under the DataStore lock, returns the cached list or builds it from every Map row; each
        /// row's image bytes are decoded during the build.
        /// </summary>
        public List<Map> MapsDoGet()
        {
            lock (DataStore)
            {
                if (_maps != null)
                {
                    return _maps;
                }

                _maps = new List<Map>();

                foreach (DataStore.MapRow row in DataStore.Map.Rows)
                {
                    Map map = MapCreate(row);
                    _maps.Add(map);
                }
                return _maps;
            }
        }

        /// <summary>
        /// Reloads the Map table and reconciles the cached maps the way MapFoldersRefresh does for
        /// folders. Cached maps get Title, Parent and MarkersXml updated in place, and new ids get
        /// a map built from their row. Image is not reloaded for maps that are already cached.
        /// </summary>
        public void MapsRefresh()
        {
            lock (DataStore)
            {
                // Clearing before repopulating removes rows that were deleted in the database, and
                // RemoveDeletedMaps relies on that to prune the cache.
                DataStore.Map.Clear();
                DataAdapter.MapsPopulate();

                foreach (DataStore.MapRow mapRow in DataStore.Map.Rows)
                {
                    Map map;
                    if (ContainsMap(mapRow.MapId))
                    {
                        // Update
                        map = GetMap(mapRow.MapId);
                        map.Title = mapRow.Title;
                        // MapFolderGet returns null for -1 or an unknown folder id, so such maps
                        // become unfiled.
                        map.Parent = MapFolderGet(mapRow.MapFolderId);
                        map.MarkersXml = mapRow.MarkersXml;
                    }
                    else
                    {
                        // Create new
                        map = MapGet(mapRow.MapId);
                        // Adds to the shared cache list, so callers holding the Maps list see the
                        // new map.
                        Maps.Add(map);
                    }
                    
                }
            }

            // Each call through Maps may rebuild the cache if it was cleared.
            lock (DataStore)
            {
                RemoveDeletedMaps(Maps);
                UpdateMaps(Maps);
            }

            // Must apply user permissions to maps after the maps are refreshed
            CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
        }

        /// <summary>
        /// Iterates a snapshot because MapsRefresh passes the live Maps list, which this loop
        /// removes from.
        /// </summary>
        private void RemoveDeletedMaps(List<Map> newMaps)
        {
            foreach (Map map in newMaps.ToArray())
            {
                if (!MapTableContains(map.Id))
                {
                    Maps.Remove(map);
                }
            }
        }

        /// <summary>
        /// True when the local Map table has a row for the id; -1 always reports false because
        /// GetMapRow returns null for it.
        /// </summary>
        private bool MapTableContains(int mapId)
        {
            return GetMapRow(mapId) != null;
        }

        private void UpdateMaps(List<Map> newMaps)
        {
            foreach (Map map in newMaps)
            {
                UpdateMap(map);
            }
        }

        /// <summary>
        /// Copies Title, Parent and MarkersXml onto the cached map with the same id; ids missing
        /// from the cache are skipped.
        /// </summary>
        private void UpdateMap(Map newMap)
        {
            Map oldMap = GetMap(newMap.Id);
            if (oldMap == null)
            {
                return;
            }
            oldMap.Title = newMap.Title;
            oldMap.Parent = newMap.Parent;
            oldMap.MarkersXml = newMap.MarkersXml;
        }

        private Map GetMap(int mapId)
        {
            foreach (Map map in Maps)
            {
                if (map.Id == mapId)
                {
                    return map;
                }
            }
            return null;
        }

        /// <summary>
        /// Asks DataAdapter to populate folders and then maps, without clearing the tables or
        /// touching the cached lists.
        /// </summary>
        public void MapsPopulate()
        {
            DataAdapter.MapFoldersPopulate();
            DataAdapter.MapsPopulate();
        }

        /// <summary>
        /// Turns a Map row into a Map and returns null for a null row. A MapFolderId of -1 is the
        /// stored form of no folder, matching what GetMapRow(Map) writes for a null Parent. The
        /// image is decoded here, so a bad image gives a map with a null Image rather than an
        /// exception.
        /// </summary>
        public Map MapCreate(DataStore.MapRow row)
        {
            if (row == null)
            {
                return null;
            }

            Map map = new Map
                          {
                              Id = row.MapId,
                              Parent = (row.MapFolderId == -1) ? null : MapFolderGet(row.MapFolderId),
                              Title = row.Title,
                              Image = ImageFromBytes(row.Title, row.Image),
                              MarkersXml = row.MarkersXml,
                          };
            return map;
        }

        /// <summary>
        /// Any decoding failure is logged with the map title and returns null. This includes null
        /// bytes and the empty array that ImageToBytes writes for a null image, so such a map
        /// reloads with a null Image and an error is logged.
        /// </summary>
        private Image ImageFromBytes(string mapTitle, byte[] bytes)
        {
            try
            {
                // The stream must stay open for the lifetime of the image.
                var mem = new MemoryStream(bytes);
                return Image.FromStream(mem);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(string.Format("Failed to load image for map ({0})", mapTitle), ex);
                return null;
            }
        }

        /// <summary>
        /// A null folder selects unfiled maps, those with a null Parent; otherwise maps match when
        /// their Parent has the same Id. The result is a new list, so it stays the same if Maps
        /// changes later.
        /// </summary>
        public List<Map> MapsGetInFolder(MapFolder parentFolder)
        {
            lock (DataStore)
            {
                var maps = new List<Map>();
                foreach (Map map in Maps)
                {
                    if (map.Parent == null && parentFolder == null)
                    {
                        maps.Add(map);
                    }
                    else if (map.Parent != null && parentFolder != null && map.Parent.Id == parentFolder.Id)
                    {
                        maps.Add(map);
                    }
                }
                return maps;
            }
        }

        /// <summary>
        /// Builds a row from the map and inserts it through DataAdapter to get the id. It then adds
        /// the row locally, accepts it and appends the map to the cache.
        /// </summary>
        public void MapAdd(Map map)
        {
            lock (DataStore)
            {
                // For a map not yet in the table, GetMapRow(Map) returns a new detached row, which
                // AddMapRow then attaches.
                DataStore.MapRow mapRow = GetMapRow(map);
                map.Id = DataAdapter.MapAdd(mapRow);
                DataStore.Map.AddMapRow(mapRow);
                DataStore.Map.AcceptChanges();

                Maps.Add(map);
            }
        }

        /// <summary>
        /// A negative Id marks a map that has not been stored, so it is inserted instead. Otherwise
        /// the existing row is overwritten from the map, image included, and written through
        /// DataAdapter.
        /// </summary>
        public void MapUpdate(Map map)
        {
            if (map.Id < 0)
            {
                MapAdd(map);
                return;
            }

            lock (DataStore)
            {
                DataStore.MapRow mapRow = GetMapRow(map);
                DataAdapter.MapUpdate(mapRow);
            }
        }

        /// <summary>
        /// Returns quietly for a negative Id or an id with no local row. The local row is taken out
        /// of the table with Rows.Remove rather than being marked Deleted, and the change is then
        /// accepted.
        /// </summary>
        public void MapDelete(Map map)
        {
            lock (DataStore)
            {
                try
                {
                    if (map.Id < 0)
                    {
                        return;
                    }

                    DataStore.MapRow mapRow = GetMapRow(map.Id);
                    if (mapRow == null)
                    {
                        return;
                    }
                    // The database call runs before the local row and cached object are removed.
                    // If that call throws, the error is logged and rethrown, and the local copy
                    // still has the map.
                    DataAdapter.MapDelete(map.Id);

                    DataStore.Map.Rows.Remove(mapRow);
                    Maps.Remove(map);

                    DataStore.Map.AcceptChanges();
                }
                catch (Exception ex)
                {
                    CoordinatorLogging.LogError(string.Format("Error deleting map ({0})", map.Title), ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns null for -1 without querying. Otherwise it returns the first row whose MapId
        /// matches, or null when none does.
        /// </summary>
        public DataStore.MapRow GetMapRow(int mapId)
        {
            lock (DataStore)
            {
                if (mapId == -1)
                {
                    return null;
                }

                DataRow[] rows = DataStore.Map.Select(String.Format("MapId={0}", mapId));
                if (rows == null)
                {
                    return null;
                }
                if (rows.Length == 0)
                {
                    return null;
                }
                return rows[0] as DataStore.MapRow;
            }
        }

        /// <summary>
        /// Fills either the existing row for map.Id or a new detached row with every field of the
        /// map, so the same method serves both insert and update. A null Parent becomes MapFolderId
        /// -1, the value MapCreate reads as unfiled. Each call re-encodes the image and stamps the
        /// current user and time.
        /// </summary>
        public DataStore.MapRow GetMapRow(Map map)
        {
            DataStore.MapRow mapRow = GetMapRow(map.Id);
            if (mapRow == null)
            {
                mapRow = DataStore.Map.NewMapRow();
            }

            mapRow.MapId = map.Id;
            if (map.Parent == null)
            {
                mapRow.MapFolderId = -1;
            }
            else
            {
                mapRow.MapFolderId = map.Parent.Id;
            }
            mapRow.Title = map.Title;
            mapRow.Image = ImageToBytes(map.Image);
            mapRow.MarkersXml = map.MarkersXml;
            mapRow._RlmUserName = UserName;
            mapRow._RlmDateTime = DateTime.Now;

            return mapRow;
        }

        /// <summary>
        /// A null image is stored as an empty byte array. Otherwise the image is copied into a
        /// Bitmap and saved in the image's own RawFormat, so an image decoded from PNG bytes is
        /// written back as PNG.
        /// </summary>
        private byte[] ImageToBytes(Image image)
        {
            if (image == null)
            {
                return new byte[0];
            }
            using (var mem = new MemoryStream())
            {
                var bmp = new Bitmap(image);
                bmp.Save(mem, image.RawFormat);
                return mem.ToArray();
            }
        }

        /// <summary>
        /// Looks up the row and converts it, so the result is a new Map object separate from any
        /// cached one, or null when no row exists.
        /// </summary>
        public Map MapGet(int mapId)
        {
            DataStore.MapRow mapRow = GetMapRow(mapId);
            if (mapRow == null)
            {
                return null;
            }
            return MapCreate(mapRow);
        }

        /// <summary>
        /// Linear scan of the cached maps by id; reading Maps builds the cache on first use and
        /// wraps any failure.
        /// </summary>
        public bool ContainsMap(int mapId)
        {
            foreach (Map map in Maps)
            {
                if (map.Id == mapId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Trims both titles and compares them case-insensitively, so " Lobby" matches "lobby".
        /// </summary>
        public bool MapTitleExists(string title)
        {
            foreach (Map map in Maps)
            {
                if (String.Compare(map.Title.Trim(), title.Trim(), true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same comparison as the string overload, with newMap.Title; if newMap is already
        /// in Maps, it matches its own title.
        /// </summary>
        public bool MapTitleExists(Map newMap)
        {
            foreach (Map map in Maps)
            {
                if (String.Compare(map.Title.Trim(), newMap.Title.Trim(), true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the three lookup dictionaries that UserHasRightsToNotification reads, so they
        /// reflect the permissions and devices as of the last call.
        /// </summary>
        public void NotificationsPopulate()
        {
            BuildListOfPermissionedDevicesAndCameras();
            BuildListOfPermissionedAccesControlPanel();
        }

        /// <summary>
        /// We need to build a list of the devices and cameras that the user has permissions to receive notifications on. This should be a quick lookup method when we are checking
        /// notifications to see if we should add them to user's notiifiation view
        /// </summary>
        public void BuildListOfPermissionedDevicesAndCameras()
        {
            // Each camera is checked on its own ViewNotifications permission, independently of its
            // device. Cameras are gathered from the device itself, its encoders and its panoramic
            // cameras. The ContainsKey checks keep Dictionary.Add from throwing when the same id
            // turns up more than once.
            _permissionedDevices.Clear();
            _permissionedCameras.Clear();

            foreach (Device device in Devices)
            {
                if (NotificationsFromDeviceHavePermissions(device) && !_permissionedDevices.ContainsKey(device.Id))
                {
                    _permissionedDevices.Add(device.Id, device);
                }

                foreach (Camera camera in device.Cameras)
                {
                    if (NotificationsFromCameraHavePermissions(camera) && !_permissionedCameras.ContainsKey(camera.Id))
                    {
                        _permissionedCameras.Add(camera.Id, camera);
                    }
                }

                foreach (Encoder encoder in device.Encoders)
                {
                    foreach (Camera encoderCamera in encoder.Cameras)
                    {
                        if (NotificationsFromCameraHavePermissions(encoderCamera) && !_permissionedCameras.ContainsKey(encoderCamera.Id))
                        {
                            _permissionedCameras.Add(encoderCamera.Id, encoderCamera);
                        }
                    }
                    
                }

                foreach (CameraPanoramic panoramic in device.PanoramicCameras)
                {
                    foreach (Camera panoramicCamera in panoramic.Cameras)
                    {
                        if (NotificationsFromCameraHavePermissions(panoramicCamera) && !_permissionedCameras.ContainsKey(panoramicCamera.Id))
                        {
                            _permissionedCameras.Add(panoramicCamera.Id, panoramicCamera);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Keeps the panels on which the user holds ManageAccessNotifications.
        /// UserHasRightsToNotification accepts any row whose DeviceId is one of these panel ids.
        /// </summary>
        public void BuildListOfPermissionedAccesControlPanel()
        {
            _permissionedAccessControlDevices.Clear();
            foreach (var panel in AccessControlPanels)
            {
                if (CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.AccsessControlPanel, panel.Id, PermissionCodeEnum.ManageAccessNotifications))
                {
                    if (!_permissionedAccessControlDevices.ContainsKey(panel.Id))
                    {
                        _permissionedAccessControlDevices.Add(panel.Id, panel);
                    }
                }
                else
                {
                    continue;
                }
            }
            
        }

        private bool NotificationsFromDeviceHavePermissions(Device device)
        {
            return CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Device, device.Id, PermissionCodeEnum.ViewNotifications);
        }

        private bool NotificationsFromCameraHavePermissions(Camera camera)
        {
            return CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.ViewNotifications);
        }

        /// <summary>
        /// Removes from a notification history DataSet the rows the current user may not see. It
        /// returns early when the set is null, has no NotificationHistory table, or that table is
        /// empty.
        /// </summary>
        private void NotificationsRemoveUnpermissionedNotifications(DataSet dataSet)
        {
            if (dataSet == null)
            {
                return;
            }

            if (!dataSet.Tables.Contains("NotificationHistory"))
            {
                return;
            }

            if (dataSet.Tables["NotificationHistory"].Rows.Count == 0)
            {
                return;
            }

            var rowArray = new DataRow[dataSet.Tables["NotificationHistory"].Rows.Count];
            // Rows are copied to an array first because Delete on a row in the Added state removes
            // it from the collection, which would break enumeration of Rows.
            dataSet.Tables["NotificationHistory"].Rows.CopyTo(rowArray, 0);

            // Rows already marked Deleted are skipped, since reading their fields throws
            // DeletedRowInaccessibleException.
            foreach (DataRow row in rowArray.Where(row => row.RowState != DataRowState.Deleted))
            {
                if (!UserHasRightsToNotification(row))
                {
                    row.Delete();
                }
            }
            // AcceptChanges turns the deletions into real removals, leaving only visible rows and
            // no pending deletes.
            dataSet.Tables["NotificationHistory"].AcceptChanges();
        }
        
        /// <summary>
        /// Decides visibility in stages. A row must pass either the general view check or the
        /// access-panel check, and Custom rows then pass outright. Next, a row whose DeviceId is a
        /// permissioned access panel passes. Otherwise a row without a camera (null or -1 CameraId)
        /// needs its device listed, and a camera row needs both its camera and its device. For
        /// example DeviceId 5 with CameraId 12 passes only if 5 is a listed panel, or if 12 and 5
        /// are in the camera and device lists.
        /// </summary>
        private bool UserHasRightsToNotification(DataRow notificationHistoryRow)
        {
            if ( !UserHasPermissionToViewNotification(notificationHistoryRow) && !UserHasPermissionToViewAccessPanelNotification(notificationHistoryRow))
            {
                return false;
            }
            if (notificationHistoryRow["NotificationTypeCode"].ToString() == "Custom")
            {
                return true;
            }

            int accessControlPanelId;
            // A null DeviceId converts to an empty string, so it fails TryParse just like
            // non-numeric text, and the row is hidden.
            if (!int.TryParse(notificationHistoryRow["DeviceId"].ToString(), out accessControlPanelId))
            {
                return false;
            }
            if (_permissionedAccessControlDevices.ContainsKey(accessControlPanelId))
            {
                return true;
            }

            int deviceId;
            if (!int.TryParse(notificationHistoryRow["DeviceId"].ToString(), out deviceId))
            {
                return false;
            }
            if (notificationHistoryRow.IsNull("CameraId") || Convert.ToInt16(notificationHistoryRow["CameraId"]) == -1)
            {
                return _permissionedDevices.ContainsKey(deviceId);
            }

            int cameraId;
            if (!int.TryParse(notificationHistoryRow["CameraId"].ToString(), out cameraId))
            {
                return false;
            }

            return _permissionedCameras.ContainsKey(cameraId) && _permissionedDevices.ContainsKey(deviceId);
        }

        /// <summary>
        /// Server-wide ManageAccessNotifications on node id 0 grants every row; otherwise the row's
        /// DeviceId is checked as an access-control panel id.
        /// </summary>
        private bool UserHasPermissionToViewAccessPanelNotification(DataRow notificationHistoryRow)
        {
            if (CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Server, 0, PermissionCodeEnum.ManageAccessNotifications))
            {
                return true;
            }

            int accessControllerID;
            if (!int.TryParse(notificationHistoryRow["DeviceId"].ToString(), out accessControllerID))
            {
                return false;
            }
            return CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.AccsessControlPanel, accessControllerID, PermissionCodeEnum.ManageAccessNotifications);
        }

        /// <summary>
        /// Server-wide ViewNotifications grants every row. Otherwise a device row is checked
        /// against the Device permission for its DeviceId, and a camera row against the Camera
        /// permission for its CameraId. An id that does not parse denies the row.
        /// </summary>
        private bool UserHasPermissionToViewNotification(DataRow notificationHistoryRow)
        {
            if (CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Server, 0, PermissionCodeEnum.ViewNotifications))
            {
                return true;
            }

            // Here a database null or a CameraId of -1 marks a device notification.
            if (notificationHistoryRow.IsNull("CameraId") || Convert.ToInt32(notificationHistoryRow["CameraId"]) == -1)
            {
                int deviceID;
                if (!int.TryParse(notificationHistoryRow["DeviceId"].ToString(), out deviceID))
                {
                    return false;
                }

                return CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Device, deviceID, PermissionCodeEnum.ViewNotifications);
            }

            int cameraId;
            if (!int.TryParse(notificationHistoryRow["CameraId"].ToString(), out cameraId))
            {
                return false;
            }
            
            return CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, cameraId, PermissionCodeEnum.ViewNotifications);
        }

        /// <summary>
        /// Deletes the matching rows and accepts the change, so they leave only the local
        /// NotificationHistory table; no DataAdapter call is made here.
        /// </summary>
        public void NotificationsDeleteForDevice(int deviceId)
        {
            lock (DataStore)
            {
                string selectCommand = String.Format("DeviceId={0}", deviceId);
                var rows = DataStore.NotificationHistory.Select(selectCommand) as DataStore.NotificationHistoryRow[];
                foreach (var row in rows)
                {
                    row.Delete();
                }
                DataStore.NotificationHistory.AcceptChanges();
            }
        }

        /// <summary>
        /// The cutoff is now minus daysToRetain days, written as a date literal in the Select
        /// filter. With 30, every row stamped more than thirty days ago is removed locally. A value
        /// of zero or less puts the cutoff at or after now, so nearly every row goes.
        /// </summary>
        public void NotificationsDeleteForPurge(int daysToRetain)
        {
            lock (DataStore)
            {
                DateTime cutoff = DateTime.Now.AddDays(-daysToRetain);
                string selectCommand = "_RlmDateTime < '" + cutoff.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                var rows = DataStore.NotificationHistory.Select(selectCommand) as DataStore.NotificationHistoryRow[];
                foreach (var row in rows)
                {
                    row.Delete();
                }
                DataStore.NotificationHistory.AcceptChanges();
            }
        }

        /// <summary>
        /// Works like NotificationsDeleteForDevice, filtered on CameraId and likewise local only.
        /// </summary>
        public void NotificationsDeleteForCamera(int cameraId)
        {
            lock (DataStore)
            {
                string selectCommand = String.Format("CameraId={0}", cameraId);
                var rows = DataStore.NotificationHistory.Select(selectCommand) as DataStore.NotificationHistoryRow[];
                foreach (var row in rows)
                {
                    row.Delete();
                }
                DataStore.NotificationHistory.AcceptChanges();
            }
        }

        /// <summary>
        /// Rebuilds a Notification from a history row, or returns null for a null row, an unknown
        /// device or a device that is not connected. The type comes from parsing
        /// NotificationTypeCode by name, so a code that is not a NotificationType name makes
        /// Enum.Parse throw ArgumentException.
        /// </summary>
        private Notification NotificationCreate(DataStore.NotificationHistoryRow row)
        {
            if (row == null)
            {
                return null;
            }

            Device device = GetDevice(row.DeviceId);
            if (device == null)
            {
                return null;
            }
            if (!device.IsConnected)
            {
                // The device is no longer connected. We can't rightly acknowledge the notification.  
                return null;
            }
            
            var notification = new Notification((NotificationType)Enum.Parse(typeof(NotificationType), row.NotificationTypeCode));
            notification.DeviceAddress = device.Address;
            notification.Timestamp = row.StartDateTime;
            notification.Message = row.Message;
            // Access-control rows give back the raw number that DoNotificationAcessControlAdd
            // stored in CameraId, while other rows map CameraId back to the camera's Slot.
            if (IsAccessControlNotification(notification.Type))
            {
                notification.CameraNumbers.Add(row.CameraId);
            }
            else
            {
                notification.CameraNumbers = NotificationGetCameraNumbers(row);
            }
            notification.PortInputs = NotificationGetPortInputs(row);
            notification.PortOutputs = NotificationGetPortOutputs(row);
            return notification;
        }

        /// <summary>
        /// Lists the ten access-control types. NotificationCreate uses this check to treat CameraId
        /// as a raw number rather than a camera record id.
        /// </summary>
        private bool IsAccessControlNotification(NotificationType type)
        {
            return type == NotificationType.AccessControlConnect
                    || type == NotificationType.AccessControlCommunicationsError
                    || type == NotificationType.AccessControlCallFailed
                    || type == NotificationType.AccessControlDisconnect
                    || type == NotificationType.AccessControlDoorDenied
                    || type == NotificationType.AccessControlDuress
                    || type == NotificationType.AccessControlGranted
                    || type == NotificationType.AccessControlHandled
                    || type == NotificationType.AccessControlProgress
                    || type == NotificationType.AccessControlTimedOut;
        }

        /// <summary>
        /// Device-level rows and rows whose camera is not found give null; otherwise the result is
        /// a one-element list holding the camera's Slot.
        /// </summary>
        private List<int> NotificationGetCameraNumbers(DataStore.NotificationHistoryRow row)
        {
            if (row.IsDeviceNotification)
            {
                return null;
            }

            Camera camera = CameraGet(row.CameraId);
            if (camera == null)
            {
                return null;
            }

            return new List<int> { camera.Slot };
        }

        /// <summary>
        /// Parses the comma list that DoNotificationAdd writes back into numbers, and only for
        /// device-level rows; for example "1,3" gives 1 and 3. Pieces that parse to a negative
        /// number are dropped, and a null or empty field gives null rather than an empty list.
        /// </summary>
        private List<int> NotificationGetPortInputs(DataStore.NotificationHistoryRow row)
        {
            if (!row.IsDeviceNotification)
            {
                return null;
            }
            if (row.PortInputs == null || row.PortInputs.Length == 0)
            {
                return null;
            }

            string[] splitPorts = row.PortInputs.Split(',');
            var portInputs = new List<int>();
            foreach (var splitPort in splitPorts)
            {
                var portNumber = -1;
                int.TryParse(splitPort, out portNumber);
                if (portNumber >= 0)
                {
                    portInputs.Add(portNumber);
                }
            }
            return portInputs;
        }

        /// <summary>
        /// Uses the same parse as NotificationGetPortInputs, applied to PortOutputs.
        /// </summary>
        private List<int> NotificationGetPortOutputs(DataStore.NotificationHistoryRow row)
        {
            if (!row.IsDeviceNotification)
            {
                return null;
            }
            if (row.PortOutputs == null || row.PortOutputs.Length == 0)
            {
                return null;
            }
            string[] splitPorts = row.PortOutputs.Split(',');
            var portOutputs = new List<int>();
            foreach (var splitPort in splitPorts)
            {
                var portNumber = -1;
                int.TryParse(splitPort, out portNumber);
                if (portNumber >= 0)
                {
                    portOutputs.Add(portNumber);
                }
            }
            return portOutputs;
        }

        /// <summary>
        /// Stores one history row per camera number, or a single device-level row with camera
        /// number -1 when the list is null or empty. For example CameraNumbers {2, 4} produces two
        /// rows that differ only in camera.
        /// </summary>
        public void NotificationAdd(Notification notification)
        {
            if (notification.CameraNumbers != null && notification.CameraNumbers.Count > 0)
            {
                foreach(var cameraNumber in notification.CameraNumbers)
                {
                    NotificationAdd(notification, cameraNumber);
                }
            }
            else
            {
                NotificationAdd(notification, -1);
            }
        }

        /// <summary>
        /// Builds and adds the row under the DataStore lock, choosing the access-control path by
        /// the notification's runtime type. After releasing the lock it writes the row through
        /// DataAdapter. A null row means the notification was dropped, and nothing is written.
        /// </summary>
        private void NotificationAdd(Notification notification, int cameraNumber)
        {
            DataStore.NotificationHistoryRow row = null;
            lock (DataStore)
            {
                if (notification is NotificationAccessControl)
                {
                    row = DoNotificationAcessControlAdd(notification as NotificationAccessControl, cameraNumber);
                }
                else
                {
                    row = DoNotificationAdd(notification, cameraNumber);
                }
                // Each add that takes the table over 200 rows removes the row at position 0, one
                // row per call. The removal affects only the local table.
                if (this.DataStore.NotificationHistory.Rows.Count > 200)
                {
                    var oldRow = (this.DataStore.NotificationHistory.Rows[0]) as DataStore.NotificationHistoryRow;
                    DataStore.NotificationHistory.Rows.Remove(oldRow);
                }
            }

            if (row == null) 
                return;
            DataAdapter.NotificationAdd(row);
        }

        /// <summary>
        /// Resolves the device by address or MAC address and fills a new row, which is added to the
        /// table only at the end, so every early null return leaves the table untouched. Null is
        /// returned for an unknown device, a camera notification whose camera is not found, and a
        /// hidden camera.
        /// </summary>
        private DataStore.NotificationHistoryRow DoNotificationAdd(Notification notification, int cameraNumber)
        {
            DataStore.NotificationHistoryRow row = DataStore.NotificationHistory.NewNotificationHistoryRow();
            Device device = GetDeviceByAddressOrMacAddress(notification.DeviceAddress, notification.MacAddress);
            if (device == null)
            {
                return null;
            }
            row.DeviceId = device.Id;
            row.IsDeviceNotification = IsDeviceNotification(notification);
            row.NotificationTypeCode = notification.Type.ToString();

            row.StartDateTime = notification.Timestamp;
            row.IsAcknowledged = false;
            row._Active = 0;
            row._RlmDateTime = DateTime.Now;
            row._RlmUserName = "System";

            // A camera number of -1 means a device-level notification, so no camera lookup is
            // made.
            Camera camera = null;
            if (cameraNumber != -1)
            {
                camera = FindCamera(device, cameraNumber);
            }
            if (camera == null)
            {
                if (row.IsDeviceNotification)
                {
                    row.Message = notification.Message;
                    row.DeviceId = device == null ? -1 : device.Id;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                row.CameraId = camera.Id;
            }

            if (camera != null && camera.IsVisible == false)
            {
                return null;
            }

            // Ports are joined with commas and the trailing comma is trimmed, so inputs {1, 3}
            // become "1,3", the format that NotificationGetPortInputs splits.
            var portList = new StringBuilder();
            if (notification.PortInputs != null)
            {
                foreach (int port in notification.PortInputs)
                {
                    portList.AppendFormat("{0},", port);
                }
                row.PortInputs = portList.ToString().TrimEnd(',');
            }
            // The builder is reused for outputs, so it is emptied first; otherwise the outputs
            // would be appended after the inputs.
            portList.Clear();
            if (notification.PortOutputs != null)
            {
                foreach (int port in notification.PortOutputs)
                {
                    portList.AppendFormat("{0},", port);
                }
                row.PortOutputs = portList.ToString().TrimEnd(',');
            }
            if (notification.Message != null)
            {
                row.Message = notification.Message;
            }
            if (notification.Type == NotificationType.Custom || notification.Type == NotificationType.Silent || notification.Type == NotificationType.UndeclaredEvent)
            {
                //custom messages are attached to both device and dvr
                
                row.CameraId = -1;
            }
            DataStore.NotificationHistory.Rows.Add(row);
            return row;
        }

        /// <summary>
        /// Looks up the access-control panel by the notification's DeviceId, stores the panel's id
        /// as DeviceId, and returns null when the panel is unknown. cameraNumber goes into CameraId
        /// as it is, and no port fields are written.
        /// </summary>
        private DataStore.NotificationHistoryRow DoNotificationAcessControlAdd(NotificationAccessControl notification, int cameraNumber)
        {
            DataStore.NotificationHistoryRow row = DataStore.NotificationHistory.NewNotificationHistoryRow();
            AccessControlPanel accessControlPanel = GetAccessControlPanel(notification.DeviceId);
            if (accessControlPanel == null)
            {
                return null;
            }
            row.DeviceId = accessControlPanel.Id;
            row.CameraId = cameraNumber;
            row.IsDeviceNotification = IsDeviceNotification(notification);
            row.NotificationTypeCode = notification.Type.ToString();

            row.StartDateTime = notification.Timestamp;
            row.IsAcknowledged = false;
            row._Active = 0;
            row._RlmDateTime = DateTime.Now;
            row._RlmUserName = "System";

            if (notification.Message != null)
            {
                row.Message = notification.Message;
            }
            DataStore.NotificationHistory.Rows.Add(row);
            return row;
        }

        /// <summary>
        /// Searches the device's own cameras and then each encoder's cameras, both by Number, then
        /// panoramic cameras by Slot. It returns the first match or null, so a direct camera wins
        /// over an encoder camera with the same number.
        /// </summary>
        public Camera FindCamera(Device device, int cameraNumber)
        {
            if (device == null)
            {
                return null;
            }

            Camera cameraForIP = device.Cameras.Find(c => c.Number == cameraNumber);
            if (cameraForIP != null)
            {
                return cameraForIP;
            }

            foreach (Encoder encoder in device.Encoders)
            {
                cameraForIP = encoder.Cameras.Find(c => c.Number == cameraNumber);
                if (cameraForIP != null)
                {
                    return cameraForIP;
                }
            }
            
            foreach (CameraPanoramic panoramic in device.PanoramicCameras)
            {
                cameraForIP = panoramic.Cameras.Find(c => c.Slot == cameraNumber);
                if (cameraForIP != null)
                {
                    return cameraForIP;
                }
            }

            return null;
        }
    }
}
