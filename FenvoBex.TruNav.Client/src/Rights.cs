/*
 * Holds a user and a lookup of Permissions keyed by entity id, which callers query one entity at a
 * time.
 */
using System.Collections.Generic;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
	public class Rights
	{
		#region Private Properties

		private User _user;
		/// <summary>
		/// Keyed by entity id; each id maps to at most one Permissions object.
		/// </summary>
		private Dictionary<int, Permissions> _permissionsByEntity =
			new Dictionary<int, Permissions>();
		#endregion
		#region Public Interface

		/// <summary>
		/// Returns null, not an exception, for an id with no entry.
		/// </summary>
		public Permissions GetPermissionsForEntity(int entityId)
		{
			if (!_permissionsByEntity.ContainsKey(entityId))
			{
				return null;
			}
			return _permissionsByEntity[entityId];
		}

		#endregion
		#region Private Interface

		public void Load(User user)
		{
			_user = user;
			if (_user == null)
			{
				return;
			}
			Permissions userPermissions = new Permissions();
		}

		private void AddUserPermission(PermissionCodeEnum code)
		{
		}


		#endregion
	}
}
