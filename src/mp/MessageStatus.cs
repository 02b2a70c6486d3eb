/*
 * Message states begin at NotSent = 0, followed by Pending, Billed and Failed as 1 to 3.
 */
using System.Security.Cryptography;

namespace mp
{
	public enum MessageStatus
	{
		NotSent = 0,
		Pending,
		Billed,
		Failed
	}
}
