/*
 * A countdown that subtracts ticks only while positive. hasTime stays true at exactly 0 and turns
 * false only after a tick takes it below 0.
 */
using UnityEngine;

public sealed class Timer
{
   private float m_TimeAmount;

   public Timer(float timeAmount)
   {
      m_TimeAmount = timeAmount;
   }

   public void tick(float delta)
   {
      if (m_TimeAmount > 0) {
         m_TimeAmount -= delta;
      }
   }

   public bool hasTime()
   {
      return m_TimeAmount >= 0;
   }
}
