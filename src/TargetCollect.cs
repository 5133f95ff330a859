/*
 * A collection goal, reached once the number of itemCollected calls meets the required amount. It
 * never fails, and its score is the fraction collected.
 */
using UnityEngine;

public sealed class TargetCollect: AbstractTarget
{
   private volatile int m_ItemsCollected;
   private volatile int m_ItemsAmount;

   public TargetCollect(int itemsAmount)
   {
      m_ItemsAmount = itemsAmount;
      m_ItemsCollected = 0;
   }

   public int getItemsCollected()
   {
      return m_ItemsCollected;
   }

   public int getItemsRequired()
   {
      return m_ItemsAmount;
   }

   public void itemCollected(string name)
   {
      m_ItemsCollected += 1;
      // Each call counts one item, whatever the name, and logs the running total.
      Console.info(name + " collected. Collected: " + m_ItemsCollected + " of " + m_ItemsAmount);
   }

   public override bool isReached()
   {
      return m_ItemsCollected >= m_ItemsAmount;
   }

   public override bool isFailed()
   {
      return false;
   }

   public override float getScore()
   {
      // For example, 3 of 4 gives 0.75, and collecting more than required gives over 1. A
      // requirement of 0 scores 1 instead of dividing by zero.
      return m_ItemsAmount > 0 ? ((float)m_ItemsCollected) / m_ItemsAmount : 1;
   }
}
