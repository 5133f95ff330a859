/*
 * A time-limit goal: decrease adds the frame's delta to the time spent, and increase gives back 10
 * seconds. It fails once the time spent reaches the limit and is never reached.
 */
using UnityEngine;

public sealed class TargetTime: AbstractTarget
{
   private readonly float m_TimeAmount;
   private float m_TimeSpent;

   public TargetTime(float timeAmount)
   {
      m_TimeAmount = timeAmount;
      m_TimeSpent = 0;
   }

   public int getTimeLeft()
   {
      // Truncates toward zero, so 9.7 seconds left reads as 9.
      return (int)(m_TimeAmount - m_TimeSpent);
   }

   public int getTimeSpent()
   {
      return (int)m_TimeSpent;
   }
   
   public void increase()
   {
      // The time spent can go below zero, leaving more time than the limit.
      m_TimeSpent -= 10f;
   }
   
   public void decrease()
   {
      if (isFailed() == false) {
         m_TimeSpent += Time.deltaTime;
      }
      else {
         // Once failed, the time spent is pinned to the limit, so the time left stays at 0.
         m_TimeSpent = m_TimeAmount;
      }
   }

   public override bool isReached()
   {
      return false;
   }

   public override bool isFailed()
   {
      return m_TimeSpent >= m_TimeAmount;
   }

   public override float getScore()
   {
      // For example, 30 of 120 seconds spent gives 0.75; at failure the score is 0.
      return 1f - (m_TimeSpent / m_TimeAmount);
   }
}
