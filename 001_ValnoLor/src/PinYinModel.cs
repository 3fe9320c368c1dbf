/// <summary>
/// Pairs a value with an index letter: assigning FirstLetter stores GetFirstLetter of the given
/// text, never the text itself, and the default is "#".
/// </summary>
public class PinYinModel<T>
{
    private string firstLetter = "#";
    public string FirstLetter
    {
        get { return firstLetter; }
        set { firstLetter = ValnoLor.PinYinLetterToolKit.GetFirstLetter(value); }
    }
    private T tValue;
    public T TValue
    {
        get { return this.tValue; }
        set { this.tValue = value; }
    }
}
