/// <summary>
/// Static wall-post entry point whose method body is empty, so calls have no effect.
/// </summary>
public class FacebookInterface
{
    #region Public Methods
    public static void PostOnWall( string Caption, string Description )
    {
    }
    #endregion
}
