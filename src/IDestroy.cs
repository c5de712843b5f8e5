/// <summary>
/// A single Destroy method for objects that can tear themselves down.
/// </summary>
public interface IDestroy {
    void Destroy ();
}
