/*
 * Generic contract for storing and reading back a single value of type T.
 */
namespace GameEngine.DataBase.Values
{
    public interface ISaveProvider<T>
    {
        void Set(T value);

        T Get();
    }
}
