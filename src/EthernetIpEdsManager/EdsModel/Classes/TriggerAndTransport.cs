/*
 * Holds the trigger and transport word of a connection as a 32-character string of '0' and '1',
 * reversed so that index i is bit i of the int. RawValue rebuilds the int from that string. The
 * flag properties read and write single characters: classes in bits 0 to 6, triggers in bits 16 to
 * 18, transport type in bits 24 to 27, and server or client in bit 31. Changes made through the
 * flags therefore show up in the next RawValue read.
 */
using System;
using System.Linq;
using System.Text;
using EthernetIpEdsManager.EdsModel.Helpers;

namespace EthernetIpEdsManager.EdsModel.Classes
{
    public class TriggerAndTransport
    {
        private int rawValue; // as in signed long: 0x81000000, but can also be positive value
        private StringBuilder binaryString = new StringBuilder();

        public TriggerAndTransport(int value = 0)
        {
            this.rawValue = value;
            // Convert.ToString with base 2 writes a negative int as its full 32-bit two's
            // complement, so 0x81000000 keeps all 32 digits; the padding only fills shorter
            // positive values.
            string hexValue = Convert.ToString(value, 2);
            hexValue = hexValue.PadLeft(32, '0'); ;
            binaryString.Append(Converter.Reverse(hexValue));
        }

        public int RawValue
        {
            // The getter also overwrites rawValue with the rebuilt number. ToInt32 with base 2
            // accepts 32 digits with the top one set and returns a negative int.
            get { return this.rawValue = Convert.ToInt32(new string(binaryString.ToString().Reverse().ToArray()), 2); }
            set
            {
                this.rawValue = value;
                binaryString.Clear();
                // The setter replaces all 32 bits, discarding any flags set earlier.
                binaryString.Append(Converter.Reverse(Convert.ToString(value, 2).PadLeft(32, '0')));
            }
        }

        public bool Class0
        {
            get { return binaryString[0] == '1' ? true : false; }
            set { binaryString[0] = value ? '1' : '0'; }
        }

        public bool Class1
        {
            get { return binaryString[1] == '1' ? true : false; }
            set { binaryString[1] = value ? '1' : '0'; }
        }

        public bool Class2
        {
            get { return binaryString[2] == '1' ? true : false; }
            set { binaryString[2] = value ? '1' : '0'; }
        }

        public bool Class3
        {
            get { return binaryString[3] == '1' ? true : false; }
            set { binaryString[3] = value ? '1' : '0'; }
        }

        public bool Class4
        {
            get { return binaryString[4] == '1' ? true : false; }
            set { binaryString[4] = value ? '1' : '0'; }
        }

        public bool Class5
        {
            get { return binaryString[5] == '1' ? true : false; }
            set { binaryString[5] = value ? '1' : '0'; }
        }

        public bool Class6
        {
            get { return binaryString[6] == '1' ? true : false; }
            set { binaryString[6] = value ? '1' : '0'; }
        }

        public bool TriggerCyclic
        {
            get { return binaryString[16] == '1' ? true : false; }
            set { binaryString[16] = value ? '1' : '0'; }
        }

        public bool TriggerChangeOfState
        {
            get { return binaryString[17] == '1' ? true : false; }
            set { binaryString[17] = value ? '1' : '0'; }
        }

        public bool TriggerApplication
        {
            get { return binaryString[18] == '1' ? true : false; }
            set { binaryString[18] = value ? '1' : '0'; }
        }

        public TransportTypeEnum TransportType
        {
            // The first set bit among 24 to 27 wins, checked in that order; with none of them set,
            // the result is also TransportTypeListenOnly.
            get
            {
                TransportTypeEnum result = TransportTypeEnum.TransportTypeListenOnly;
				if (binaryString[24] == '1')
				{
					result = TransportTypeEnum.TransportTypeListenOnly;
				}
				else if (binaryString[25] == '1')
				{
					result = TransportTypeEnum.TransportTypeInputOnly;
				}
				else if (binaryString[26] == '1')
				{
					result = TransportTypeEnum.TransportTypeExclusiveOwner;
				}
				else if (binaryString[27] == '1')
				{
					result = TransportTypeEnum.TransportTypeRedundantOwner;
				}
				return result;
            }
            set
            {
            	// The four handled values set their own bit and clear the other three;
            	// PointToPoint, Multicast and ClientServer match no case and leave the bits
            	// unchanged.
            	switch(value)
            	{
            		case TransportTypeEnum.TransportTypeListenOnly:
						binaryString[24] = '1';
						binaryString[25] = '0';
						binaryString[26] = '0';
						binaryString[27] = '0';
						break;
					case TransportTypeEnum.TransportTypeInputOnly:
						binaryString[24] = '0';
						binaryString[25] = '1';
						binaryString[26] = '0';
						binaryString[27] = '0';
						break;
					case TransportTypeEnum.TransportTypeExclusiveOwner:
						binaryString[24] = '0';
						binaryString[25] = '0';
						binaryString[26] = '1';
						binaryString[27] = '0';
						break;
					case TransportTypeEnum.TransportTypeRedundantOwner:
						binaryString[24] = '0';
						binaryString[25] = '0';
						binaryString[26] = '0';
						binaryString[27] = '1';
						break;
				}
            }
        }

        public bool Server
        {
            // Server and Client both read bit 31, one testing for 1 and the other for 0, so
            // exactly one of them is true; neither can be set.
            get { return binaryString[31] == '1' ? true : false; }
        }

        public bool Client
        {
            get { return binaryString[31] == '0' ? true : false; }
        }


        public enum TransportTypeEnum
        {
        	TransportTypeListenOnly,
        	TransportTypeInputOnly,
        	TransportTypeExclusiveOwner,
        	TransportTypeRedundantOwner,
        	PointToPoint,
        	Multicast,
        	/// <summary>
        	/// MultiCast is a second name with the same value as Multicast.
        	/// </summary>
        	MultiCast = Multicast,
        	ClientServer
        }


    }

}
