/*
 * Bit flags in the high bits of an int: FlipX is bit 24, FlipY bit 25 and Rot90 bit 26, so they
 * combine with OR and leave bits 0 to 23 unused by these flags.
 */
using System;

[Flags]
public enum tk2dTileFlags
{
  None = 0,
  FlipX = 16777216, // 0x01000000
  FlipY = 33554432, // 0x02000000
  Rot90 = 67108864, // 0x04000000
}
