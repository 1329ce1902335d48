/// <summary>
/// Extension reply error codes (err_code).
/// </summary>
public enum ExtError
{
    SUCCESS = 0
}
