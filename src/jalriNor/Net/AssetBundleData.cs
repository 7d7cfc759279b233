namespace jalriNor.Net
{
	/// <summary>
	/// One row of the bundle list: the bundle file and its md5.
	/// </summary>
	public class AssetBundleData
	{
		public string name;
		public string assetBundleName;
		public string md5;
	}
}
