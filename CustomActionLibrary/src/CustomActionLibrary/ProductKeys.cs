/*
 * Holds a fixed, ordered catalogue of product releases, built once by the static constructor and
 * shared by every caller through one static list. Callers can look a release up by its GUID
 * string, take the last entry as the newest, or collect every GUID. Releases before 6.0 are
 * entered as pairs with explicit GUIDs that differ only in a boolean flag. From 6.0 on, each
 * release is entered as a client entry and a server entry built by dedicated subclasses. List
 * order alone decides which release counts as latest.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CustomActionLibrary
{
	public class ProductKeys
	{
		static ProductKeys()
		{
			// Entries are appended oldest first, and LatestProductInfo depends on that order.
			_versions = new List<ProductInfo>();
			// Each release up to 5.0 SP4 appears twice, once with false and once with true as the
			// fifth argument, and each row has its own GUID. The last argument is shared by both
			// rows of a release.
			_versions.Add(new ProductInfo("GENav", 3.0m, "", "{D78C9B9F-783F-434B-8CAC-2A8D6E857C78}", false, "GENav3"));
			_versions.Add(new ProductInfo("GENav", 3.0m, "", "{4DF5B39C-654F-475E-9880-A8836B88BF89}", true, "GENav3"));
			_versions.Add(new ProductInfo("TruNav", 3.1m, "SP1", "{ECEB7A4D-97C4-419B-B8AC-2E3B99A8D9D5}", false,  "GENav3_1"));
			_versions.Add(new ProductInfo("TruNav", 3.1m, "SP1", "{ED79243B-639B-40D0-81F3-20506646BA76}", true,  "GENav3_1"));
			_versions.Add(new ProductInfo("TruNav", 4.0m, "", "{0164DA36-D776-4AD9-B2FE-27670D9FBB98}", false, "TruNav4_0"));
			_versions.Add(new ProductInfo("TruNav", 4.0m, "", "{AB4CF92F-6B1A-4471-B8E1-7A74FF75CC55}", true, "TruNav4_0"));
			_versions.Add(new ProductInfo("TruNav", 4.0m, "SP2", "{4B9DCDCE-35F7-4832-9F92-BEFA45A2465B}", false, "TruNav4_0SP2"));
			_versions.Add(new ProductInfo("TruNav", 4.0m, "SP2", "{5F19988B-F4EA-46A8-9CD1-E7816DF16D05}", true, "TruNav4_0SP2"));
			_versions.Add(new ProductInfo("TruNav", 4.0m, "SP3", "{60FE5F43-333B-47F2-A889-F1BD166D988F}", false, "TruNav4_0SP3"));
			_versions.Add(new ProductInfo("TruNav", 4.0m, "SP3", "{19FFD813-603A-4029-93CA-2807609368C3}", true, "TruNav4_0SP3"));
			_versions.Add(new ProductInfo("TruNav", 4.0m, "SP4", "{0D8C7F5E-E298-4794-83CD-87E60262E531}", false, "TruNav4_0SP4"));
			_versions.Add(new ProductInfo("TruNav", 4.0m, "SP4", "{669CCE98-0939-44C0-B9F4-F051C3F511D6}", true, "TruNav4_0SP4"));
			_versions.Add(new ProductInfo("TruNav", 4.0m, "SP5", "{B579D337-85CC-4226-BA24-AF406C0C4314}", false, "TruNav4_0SP5"));
			_versions.Add(new ProductInfo("TruNav", 4.0m, "SP5", "{39694296-85A0-449F-A563-46877D81BB55}", true, "TruNav4_0SP5"));
            _versions.Add(new ProductInfo("TruNav", 4.0m, "SP6", "{AE4D7F9A-4764-479B-86F7-3CC69DBEDE0B}", false, "TruNav4_0SP6"));
			_versions.Add(new ProductInfo("TruNav", 4.0m, "SP6", "{B8EB009B-95F5-40A5-884E-3CE873B874FB}", true, "TruNav4_0SP6"));
			_versions.Add(new ProductInfo("TruNav", 5.0m, "", "{09FB5539-1BEE-4389-A1D4-9B84EE762F3E}", false, "TruNav5_0"));
			_versions.Add(new ProductInfo("TruNav", 5.0m, "", "{051AD6D1-1296-40B7-9EDD-001C5F15419C}", true, "TruNav5_0"));
            _versions.Add(new ProductInfo("TruNav", 5.0m, "SP1", "{C5DD6C3A-7440-4124-9365-0CAE4061083D}", false, "TruNav5_0SP1"));
			_versions.Add(new ProductInfo("TruNav", 5.0m, "SP1", "{C587D0FE-464C-4197-95AD-FFD08366CE77}", true, "TruNav5_0SP1"));
            _versions.Add(new ProductInfo("TruNav", 5.0m, "SP2", "{319D56A7-26E4-4B07-BE42-DEC239B2C05D}", false, "TruNav5_0SP2"));
			_versions.Add(new ProductInfo("TruNav", 5.0m, "SP2", "{D913008D-8349-4D60-89E4-927295F4C431}", true, "TruNav5_0SP2"));
            _versions.Add(new ProductInfo("TruNav", 5.0m, "SP3", "{D6B60961-D06D-45C9-814A-52E67034BB83}", false, "TruNav5_0SP3"));
			_versions.Add(new ProductInfo("TruNav", 5.0m, "SP3", "{45F58737-6C83-4B2C-966E-71A7F8B8583D}", true, "TruNav5_0SP3"));
            _versions.Add(new ProductInfo("TruNav", 5.0m, "SP4", "{DD5289C3-8F42-404C-AB54-7E8A15079583}", false, "TruNav5_0SP4"));
			_versions.Add(new ProductInfo("TruNav", 5.0m, "SP4", "{51164EEA-142A-47C3-833F-E9B3EDFE1737}", true, "TruNav5_0SP4"));
			
			// From 6.0 each release is one Client and one Server entry, built from name, version
			// and service pack only; no GUID or flag is passed in here.
			_versions.Add(new ProductInfoClient("TruNav", 6.0m, ""));
			_versions.Add(new ProductInfoServer("TruNav", 6.0m, ""));
			_versions.Add(new ProductInfoClient("TruNav", 6.0m, "SP1"));
			_versions.Add(new ProductInfoServer("TruNav", 6.0m, "SP1"));
			
			_versions.Add(new ProductInfoClient("TruNav", 7.0m, ""));
			_versions.Add(new ProductInfoServer("TruNav", 7.0m, ""));

            // Because they are added last, the 7.1 entries end the list, so LatestProductInfo
            // returns the 7.1 server entry. A newer release must be appended after them.
            _versions.Add(new ProductInfoClient("TruNav", 7.1m, ""));
            _versions.Add(new ProductInfoServer("TruNav", 7.1m, ""));
		}
		
		/// <summary>
		/// Versions hands out this same instance, so a caller that adds to it or removes from it
		/// changes every later lookup.
		/// </summary>
		private static List<ProductInfo> _versions;



		public static List<ProductInfo> Versions
		{
			get { return _versions; }
		}

		/// <summary>
		/// Scans the list in order and returns the first entry whose Guid is equal as an ordinal,
		/// case-sensitive string, or null if none matches. Braces and letter case must match the
		/// stored form exactly.
		/// </summary>
		public static ProductInfo  FindProductInfo(string guid)
		{
			foreach (var productInfo in Versions) {
				if (productInfo.Guid == guid) {
					return productInfo;
				}
			}

			return null;
		}

		public static ProductInfo LatestProductInfo
		{
			get
			{
				// Picks the last element by position and does not compare versions. The static
				// constructor fills the list, so the index is valid unless a caller empties it
				// through Versions.
				return _versions[_versions.Count - 1];
			}
		}		

		public static List<string> AllGuids
		{
			get
			{
				// Builds a new list on each call, with one GUID per entry in catalogue order, so
				// callers can change the result without touching the catalogue.
				var result = new List<string>();
				
				foreach (var productInfo in Versions) {
					result.Add(productInfo.Guid);
				}
				return result;
			}
		}
	}
}
