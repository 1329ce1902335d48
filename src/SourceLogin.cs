/// <summary>
/// Login source; Email is fixed at 1, the others come from ConstantData.
/// </summary>
public enum SourceLogin
{
    Facebook = ConstantData.USER_SOURCE_FACEBOOK,
    Email = 1,
    PlayNow = ConstantData.USER_SOURCE_PLAYNOW
}
