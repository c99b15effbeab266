/*
 * Three danger grades, from none through dangerous to forbidden.
 */
namespace Rendania.Buildings
{
  public enum DangerLevel
  {
    None,
    Dangerous,
    Forbidden
  }
}
