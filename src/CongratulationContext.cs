/*
 * Carries a gold amount and an image name to the congratulation view; each new instance overwrites
 * the static Instance, which the view reads on entry.
 */
using ZendaRa;
public class CongratulationContext : BaseContext
{
    public static CongratulationContext Instance;
    #region 类成员
    public int goldNum;
    public string imageName;
    #endregion
    public CongratulationContext(int goldNum,string imageName) : base(new UIType(
        "View/Common/CongratulationView"
        )) {
        Instance = this;
        this.goldNum=goldNum;
        this.imageName = imageName;
    }
 
}
