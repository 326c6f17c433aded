using System.Collections.Generic;
using System.Runtime.Serialization.Json;

namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// This class represents the aggregate items that have non owner permissions.
    /// For example, a device has a device folder as an owner in the group dimension like this:
    /// 
    /// [***PERMISSIONS***]   
    /// 
    /// 
    /// And the device might be given a home assignment of US:A:123456 because
    /// it is in the Denver Device Folder (in the User Dimension)
    /// 
    /// The device folder also has an intrinsic set of rights associated within the framework.
    /// Finally, the device is in the USA:IL:Chicago device folder (probably for
    /// administrative purposes). This item represents the aggregation of the
    /// non-owner permissions.
    /// 
    /// The aggregate permissions (Denver, USA:IL:Chicago, and intrinsic)
    /// represent an object with its owner removed. The subsequent graph will show
    /// the device as a leaf with four branches--one for each right dimension. The
    /// test is what would the aggregate permissions be assuming that the USA:IL:Chicago 
    /// assignment were the owner. The objects are transposed to remove the USA:IL:Chicago
    /// owner assignment. This class represnts the aggregate.
    /// </summary>
    public class InheritedPermissionTree
    {
        /// <summary>
        /// Inherited trees, priorities and statuses are keyed by the same parent object id. A tree
        /// whose id is missing from the other two maps makes the aggregation throw.
        /// </summary>
        Dictionary<int, PermissionTree>     _inheritedTrees;
        Dictionary<int, int>                _inheritedConnectionPriorities;
        Dictionary<int, bool>               _inheritedStatuses;

        PermissionTree _aggregateTree;
        int _aggregateConnectionPriority;

        CoordinatorDataStore _coordinatorDataStore;
        #region Constructors

        /// <summary>
        /// The priorities map is copied. Every key in inheritedPermissionTrees must also be in
        /// inheritedStatuses, or a KeyNotFoundException is thrown while the trees are loaded. A
        /// null tree map or priority map gives an empty aggregate.
        /// </summary>
        public InheritedPermissionTree(Dictionary<int, PermissionTree> inheritedPermissionTrees, Dictionary<int, int> inheritedConnectionPriorities, Dictionary<int, bool> inheritedStatuses, CoordinatorDataStore coordinatorDataStore)
        {
            _coordinatorDataStore = coordinatorDataStore;

            //create aggregate structures - may be empty
            _inheritedTrees = new Dictionary<int,PermissionTree>();
            _inheritedStatuses = new Dictionary<int,bool>();

            //store permission trees as inherited permission trees
            if (inheritedPermissionTrees != null)
            {
                foreach (int inheritedId in inheritedPermissionTrees.Keys)
                {
                    _inheritedTrees.Add(inheritedId, new PermissionTree(true, inheritedPermissionTrees[inheritedId]));
                    // Only statuses for ids that have a tree are kept, so SetInheritanceStatus
                    // works only for those ids.
                    _inheritedStatuses.Add(inheritedId, inheritedStatuses[inheritedId]);
                }
            }

            //store inherited priorities
            if (inheritedConnectionPriorities != null)
            {
                // The map is copied, so later changes by the caller do not affect the aggregate.
                _inheritedConnectionPriorities = new Dictionary<int,int>(inheritedConnectionPriorities);
            }
            else
            {
                _inheritedConnectionPriorities = new Dictionary<int,int>();
            }

            //calculate aggregate trees
            CalculateAggregateTree();
        }

        #endregion Constructors
        #region Properties

        public int? AggregateConnectionPriority
        {
            get { return _aggregateConnectionPriority; }
        }

        public PermissionTree AggregatePermissions { get { return _aggregateTree; } }

        #endregion Properties
        #region Public Methods

        public bool Contains(int key)
        {
            return _inheritedTrees.ContainsKey(key);
        }

        public Dictionary<int, bool> GetInheritanceStatuses()
        {
            return new Dictionary<int, bool>(_inheritedStatuses);
        }

        /// <summary>
        /// Returns the smallest priority over all parents, whether or not their inheritance is
        /// enabled. Returns null when there are none. For example, {4, 2, 7} gives 2.
        /// </summary>
        public int? GetInheritedConnectionPriority()
        {
            int? minDistance = null;

            foreach (int distance in _inheritedConnectionPriorities.Values)
            {
                // A comparison with a null minDistance is false, so the "== null" test is what
                // accepts the first value.
                if (distance < minDistance || minDistance == null)
                {
                    minDistance = distance;
                }
            }

            return minDistance;
        }

        /// <summary>
        /// The key must already have a status, or the indexer throws. The aggregate is rebuilt only
        /// when the value actually changes.
        /// </summary>
        public void SetInheritanceStatus(int key, bool status)
        {
            if (_inheritedStatuses[key] != status)
            {
                _inheritedStatuses[key] = status;

                CalculateAggregateTree();
            }
        }

        #endregion Public Methods


        /// <summary>
        /// Merges the trees of the enabled parents only, and keeps the numerically lowest
        /// connection priority among them. The priority starts at 1, so parents whose values are
        /// all above 1 leave it at 1. For example, {3, 5} gives 1 and {3, 0} gives 0.
        /// </summary>
        void CalculateAggregateTree()
        {
            PermissionTree aggregateTree = new PermissionTree(true);
            _aggregateConnectionPriority = 1;

            foreach (int objectId in _inheritedTrees.Keys)
            {
                PermissionTree detailsTree = _inheritedTrees[objectId];
                if (_inheritedStatuses[objectId])
                {
                    aggregateTree.MergeFrom(detailsTree);
                    
                    // Every parent with an enabled status must have an entry in the priorities
                    // map, or this lookup throws.
                    int objectConnectionPriority = _inheritedConnectionPriorities[objectId];

                    if (objectConnectionPriority < _aggregateConnectionPriority) //in enumeration - lower number is higher priorty
                    {
                        _aggregateConnectionPriority = objectConnectionPriority;
                    }
                }
            }

            // The effective-tree pass runs whenever any parents exist, even if all of them are
            // disabled. With no parents at all, the empty merged tree is used as it is.
            if (_inheritedTrees.Count > 0)
            {
                EffectivePermissionTree effectiveTree = new EffectivePermissionTree(aggregateTree, 1, null, null, null, _coordinatorDataStore);
                _aggregateTree = effectiveTree.EffectiveTree;
            }
            else
            {
                _aggregateTree = aggregateTree;
            }
        }

    }

}
