/*
 * Contract for tables that load from and save to a named file, with each call reporting its
 * outcome as a bool.
 */
namespace ION.Share
{
    public interface ITable
    {
		bool Load(string strFileName);
		bool Save(string strFileName);
    }
}
