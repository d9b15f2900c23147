/// <summary>
/// One restored purchase, named by its IAP key.
/// </summary>
public class DDIAPItem
{
	public string IapKey;
}
