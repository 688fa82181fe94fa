/*
 * Breadcrumb trail of T: add a crumb, read the current or parent one, go back, clear, and check.
 */
namespace DorvoRix.Services.Searching
{
  public interface IBreadCrumbService<T>
  {
    void AddCrumb(T crumb);

    T CurrentCrumb();

    T ParentCrumb();

    bool CanGoBack();

    T GoBack();

    void ClearCrumbs();

    bool HasCrumbs();
  }
}
