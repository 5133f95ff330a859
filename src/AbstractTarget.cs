/// <summary>
/// Contract for a goal that reports whether it is reached or failed, and its float score.
/// </summary>
public abstract class AbstractTarget
{
   public abstract bool isReached();

   public abstract bool isFailed();
   
   public abstract float getScore();
}
