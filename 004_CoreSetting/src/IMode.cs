/*
 * Serializable setting contract that also adds and deletes modes by name.
 */
namespace Core.Setting
{
	public interface IMode : ISettingItemSerializable
	{
		void Add(string modeName);
		void Delete(string modeName);
	}
}
