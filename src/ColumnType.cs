/// <summary>
/// Wraps the text of a SQL column type and returns it unchanged from ToString, for example in a
/// DECLARE statement; a default instance holds null.
/// </summary>
public struct ColumnType
{
    private string type;

    public ColumnType(string type)
    {
        this.type = type;
    }

    public override string ToString()
    {
        return this.type;
    }

    public static readonly ColumnType Int = new ColumnType("Int");
    public static readonly ColumnType NVarchar = new ColumnType("NVarchar(400)");
    public static readonly ColumnType Varchar = new ColumnType("Varchar(200)");

    public static readonly ColumnType Long = new ColumnType("Long");
}
