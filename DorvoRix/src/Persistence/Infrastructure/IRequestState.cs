/*
 * Stores and retrieves reference-type objects, either by type alone or under a string key.
 */
namespace DorvoRix.Persistence.Infrastructure
{
  public interface IRequestState
  {
    void Store<T>(T something) where T : class;

    void Store<T>(string key, T something) where T : class;

    T Get<T>() where T : class;

    T Get<T>(string key) where T : class;
  }
}
