/*
 * Flag values are powers of two, so Easy|Hard gives 5.
 */
using System;

namespace Rendania.Model.Orders {
  [Flags]
  public enum OrderDifficulty {
    Easy = 1,
    Medium = 2,
    Hard = 4
  }
}
