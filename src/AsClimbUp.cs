/// <summary>
/// State with no behaviour beyond what AsState provides.
/// </summary>
public class AsClimbUp : AsState
{
    
}
