/*
 * Declares an internal two-value enumeration for right-to-left or left-to-right direction.
 */
namespace ClipperLib
{
  internal enum Direction { dRightToLeft, dLeftToRight };
}
