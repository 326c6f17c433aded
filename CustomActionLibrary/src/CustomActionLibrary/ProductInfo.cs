using System;

namespace CustomActionLibrary
{
	/// <summary>
	/// Represents information for a client or server product
	/// </summary>
	public class ProductInfo
	{
        public string Name;
        public decimal Version;
        public string ServicePack;

        public string Guid;

        public bool IsClientServer;

        /// <summary>
        /// This is the logical name of the database that is used in the creation of the database and connection strings.
        /// </summary>
        public string DatabaseName;

        /// <summary>
        /// "SP2" gives 2. A null or non-"SP" value gives 0, and "SP" with no number throws
        /// FormatException.
        /// </summary>
        public decimal ServicePackNumber
	    {
	        get
	        {
	            decimal value = 0;
	            if (ServicePack != null)
	            {
	                if (this.ServicePack.StartsWith("SP"))
	                {
	                    string spString = ServicePack.Substring(2);
	                    value = decimal.Parse(spString);
	                }
	            }
	            return value;
	        }
	    }

        public string FullProductVersion
	    {
	        get
	        {
                string value = string.Format("{0}", Version);

	            if (!string.IsNullOrEmpty(this.ServicePack))
	                value += string.Format(" {0}", this.ServicePack);
	        
                return value;
	        }
	    }

        public string ProductNameAndVersion
	    {
	        get
	        {
	            return string.Format("{0} {1} ({2})", Name, FullProductVersion, IsClientServer ? "Server" : "Client");
	        }
	    }

		/// <summary>
		/// Initializes a new instance of the <see cref="ProductInfo"/> class.
		/// </summary>
		/// <param name="fullProductName">ProductInfo name, version, sp</param>
        /// <param name="isServer">Indicates whether this is a client or server build.</param>
		public ProductInfo(string fullProductName, bool isServer)
		{
            string productName;
            // The name must start with "TruVision Navigator" or "TruNav". The rest looks like "6.0
            // SP2", and the service pack is optional.
            if(fullProductName.StartsWith("TruVision Navigator"))
                productName = fullProductName.Substring("TruVision Navigator".Length).Trim();
            else if(fullProductName.StartsWith("TruNav"))
                productName = fullProductName.Substring("TruNav".Length).Trim();
            else
                throw new Exception(string.Format("Invalid product name ({0}). It should be in the form 'TruVision Navigator 6.0 SP2'. The service pack is optional.", fullProductName));

			// Words after the second are ignored. Two spaces in a row make an empty part, which
			// then fails to parse.
			string[] parts = productName.Trim().Split(" ".ToCharArray());

			// The version is parsed with the invariant culture, so "6.0" reads the same whatever the
			// machine's decimal separator.
			if (parts.Length > 0)
				Version = decimal.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture);

			if (parts.Length > 1)
			{
				if (parts[1].StartsWith("SP"))
					ServicePack = parts[1];
				else
					throw new Exception(string.Format("Invalid product name ({0}). It should be in the form 'TruVision Navigator 6.0 SP2'. The service pack is optional.", fullProductName));
			}
            IsClientServer = isServer;
            // This constructor leaves DatabaseName null.
            this.Guid = ComputeGuid();
		}

        public ProductInfo(string name, decimal version, string servicePack, string guid, bool isServer, string databaseName)
        {
            Name = name;
            Version = version;
            ServicePack = servicePack;
            Guid = guid;
            IsClientServer = isServer;
            DatabaseName = databaseName;
        }

        public string ComputeGuid()
        {
            // Version 6.0, SP2, server gives {20141225-0600-0020-0001-DEC252014000}. Version and
            // SP numbers with more decimal places give non-integer text, which breaks the GUID
            // format.
            return string.Format("{{20141225-{0:0000}-{1:0000}-{2:0000}-DEC252014000}}", Version * 100, ServicePackNumber * 10, IsClientServer ? 1 : 0);
        }
    }

    public class ProductInfoClient : ProductInfo
    {
        public ProductInfoClient(string name, decimal version, string servicePack) : base(name, version, servicePack, "", false, "TruNav")
        {
            // The Guid is computed again here because the base constructor stored an empty one.
            this.Guid = ComputeGuid();
        }
    }

    public class ProductInfoServer : ProductInfo
    {
        public ProductInfoServer(string name, decimal version, string servicePack) : base(name, version, servicePack, "", true, "TruNav")
        {
            this.Guid = ComputeGuid();
        }
    }
}
