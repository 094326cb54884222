/// <summary>
/// status_code of a reply; in a paged reply (header_base) CONTINUTE asks for the next page
/// </summary>
public enum StatusCode
{
    SUCCESS = 1,
    CONTINUTE = 2,
    NO_CONTINUE = 4
}
