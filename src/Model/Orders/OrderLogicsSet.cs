/*
 * One objective variant of an order: its difficulty, the logics, and an optional reward list.
 * OdinSerialize lets the array of abstract OrderLogic hold subclass instances.
 */
using System;
using Sirenix.Serialization;
using UnityEngine;

namespace Rendania.Model.Orders {
  
  [Serializable]
  public class OrderLogicsSet {
    
    [Space] 
    public OrderDifficulty difficulty;
    [OdinSerialize] public OrderLogic[] logics;
    
    public bool overrideRewards;
    [AllowedNull] public EffectModel[] rewards;
  }
}
