/*
 * Computes the 32-bit FNV-1a hash of a string's UTF-16 chars, wrapping modulo 2^32; null hashes to
 * 0.
 */
using System.Windows;

namespace App {
	internal sealed class FnvHasher {
        internal static uint ComputeHash(string value) {
			unchecked {
				uint hash = 0;
				if (value != null) {
					hash = 2166136261;
					for (var i = 0; i < value.Length; i++) {
						hash = (value[i] ^ hash) * 16777619;
					}
				}
				return hash;
			}
		}
	}
}
