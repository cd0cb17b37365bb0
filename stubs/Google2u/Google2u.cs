// Stand-in for Google2u's table interfaces (outside package): what the generated tables and their rows offer.
namespace Google2u
{
    public interface IGoogle2uRow
    {
        int Length { get; }
        string this[int i] { get; }
        string GetStringDataByIndex(int index);
        string GetStringData(string colID);
    }

    public interface IGoogle2uDB
    {
        IGoogle2uRow GetGenRow(string in_RowString);
    }
}
