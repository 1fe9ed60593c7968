/// <summary>
/// Holds one skin id and nothing else; a plain data record.
/// </summary>
public class SkinData
{
    public int SkinID;
}
