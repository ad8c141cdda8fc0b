/// <summary>
/// Declares one Copy method whose result is itself typed iCopyable.
/// </summary>
public interface iCopyable
{
    iCopyable Copy();
}
