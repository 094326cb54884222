/// <summary>
/// product.platform_type: the store that sells a cash product
/// </summary>
public enum PlatformType
{
    PlatformType_None = 0,
    GooglePlay = 1,
    Apple = 2
}
