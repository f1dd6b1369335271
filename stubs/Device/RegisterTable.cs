// Plain stand-in for the drive (a device on the network): its holding registers, held in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

namespace Device
{
	/// <summary>
	/// The device's holding registers: every register parameter of its models (a Parameter with an mbAddress attribute,
	/// seeded with its Value default) and the registers the DTM names: the exclusive reservation (20028 read to take it,
	/// 20026 written to release it), the status word 3201, the command word 8503, the voltage management word 711 and the
	/// transfer (20023) and validation (20024) status of a firmware package written to the device.
	/// </summary>
	public class RegisterTable
	{
		public const ushort ReservationRequest = 20028;
		public const ushort ReservationRelease = 20026;
		public const ushort NotReserved = 0xFFFF;
		public const ushort PackageTransferStatus = 20023;
		public const ushort PackageValidationStatus = 20024;
		public const ushort StatusWord = 3201;
		public const ushort CommandWord = 8503;
		private static readonly ushort[] NamedRegisters = { ReservationRequest, ReservationRelease, StatusWord, CommandWord, 711, PackageTransferStatus, PackageValidationStatus };

		private readonly Dictionary<ushort, ushort> registers = new Dictionary<ushort, ushort>();
		private readonly object sync = new object();
		private object reservationOwner;
		private ushort reservationId;

		public RegisterTable()
		{
			foreach (ushort address in NamedRegisters)
			{
				this.registers[address] = 0;
			}
		}

		public int Count
		{
			get { return this.registers.Count; }
		}

		/// <summary>
		/// Adds the register parameters of a parameter model file: one register a 16-bit value, two (high word first) a
		/// 32-bit one, one a two characters of a string, five a trip record, four a date.
		/// </summary>
		public void Seed(string modelFile)
		{
			XmlDocument model = new XmlDocument();
			model.Load(modelFile);
			Dictionary<string, XmlElement> attributes = new Dictionary<string, XmlElement>();
			foreach (XmlElement attribute in model.SelectNodes("/Model/Attributes/Attribute"))
			{
				attributes[attribute.GetAttribute("id")] = attribute;
			}
			foreach (XmlElement parameter in model.SelectNodes("/Model/Parameters/Parameter"))
			{
				XmlElement address = (XmlElement)parameter.SelectSingleNode("Attribute[@attributeId='mbAddress']");
				if (address == null)
				{
					continue;
				}
				XmlElement value = (XmlElement)parameter.SelectSingleNode("Attribute[@attributeId='Value']");
				XmlElement valueAttribute;
				attributes.TryGetValue("Value", out valueAttribute);
				string dataType = Read(value, valueAttribute, "dataTypeId");
				string defaultValue = Read(value, valueAttribute, "defaultValue");
				XmlElement enumType = (XmlElement)model.SelectSingleNode("/Model/DataTypes/DataType[@id='" + dataType + "']");
				if (enumType != null)
				{
					XmlElement item = (XmlElement)enumType.SelectSingleNode("Item[@id='" + defaultValue + "']");
					dataType = enumType.GetAttribute("baseType");
					defaultValue = item != null ? item.GetAttribute("value") : defaultValue;
				}
				// A trip record (the parameter type TripRecordParameter): its date, time and event, five registers; a date
				// (DateTimeParameter): four.
				this.Store(ushort.Parse(address.GetAttribute("defaultValue"), CultureInfo.InvariantCulture),
					parameter.GetAttribute("templateId") == "TripRecordParameter" ? new ushort[5]
					: parameter.GetAttribute("templateId") == "DateTimeParameter" ? new ushort[4] : Words(dataType, defaultValue));
			}
		}

		private static string Read(XmlElement reference, XmlElement definition, string name)
		{
			if (reference != null && reference.HasAttribute(name))
			{
				return reference.GetAttribute(name);
			}
			return definition != null ? definition.GetAttribute(name) : string.Empty;
		}

		private static ushort[] Words(string dataType, string value)
		{
			if (dataType == "String")
			{
				byte[] characters = Encoding.ASCII.GetBytes(value);
				ushort[] words = new ushort[Math.Max(1, (characters.Length + 1) / 2)];
				for (int i = 0; i < characters.Length; i++)
				{
					words[i / 2] |= (ushort)(i % 2 == 0 ? characters[i] << 8 : characters[i]);
				}
				return words;
			}
			long number;
			long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number);
			if (dataType == "UInt32" || dataType == "Int32")
			{
				return new[] { (ushort)(number >> 16), (ushort)number };
			}
			return new[] { (ushort)number };
		}

		private void Store(ushort address, ushort[] words)
		{
			for (int i = 0; i < words.Length; i++)
			{
				this.registers[(ushort)(address + i)] = words[i];
			}
		}

		/// <summary>
		/// Reads registers for a client. False if one of them is not a register of the device. Reading the reservation
		/// register takes the reservation for the client if it is free: the client gets its reservation id, any other client
		/// 0xFFFF.
		/// </summary>
		public bool Read(object client, ushort address, int count, out ushort[] values)
		{
			lock (this.sync)
			{
				values = new ushort[count];
				for (int i = 0; i < count; i++)
				{
					ushort register = (ushort)(address + i);
					if (!this.registers.TryGetValue(register, out values[i]))
					{
						return false;
					}
					if (register == ReservationRequest)
					{
						if (this.reservationOwner == null)
						{
							this.reservationOwner = client;
							this.reservationId = (ushort)(this.reservationId % 0xFFFE + 1);
						}
						values[i] = this.reservationOwner == client ? this.reservationId : NotReserved;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Writes registers for a client. False if one of them is not a register of the device. Writing its reservation id
		/// to the release register releases the client's reservation.
		/// </summary>
		public bool Write(object client, ushort address, ushort[] values)
		{
			lock (this.sync)
			{
				for (int i = 0; i < values.Length; i++)
				{
					if (!this.registers.ContainsKey((ushort)(address + i)))
					{
						return false;
					}
				}
				for (int i = 0; i < values.Length; i++)
				{
					ushort register = (ushort)(address + i);
					this.registers[register] = values[i];
					if (register == ReservationRelease && this.reservationOwner == client && values[i] == this.reservationId)
					{
						this.reservationOwner = null;
					}
					if (register == CommandWord)
					{
						// The drive takes its commands: a fault reset (bit 7) is done and cleared; entering the forced mode (bit 6)
						// or the test mode (bit 4) shows in the status word (bit 2, bit 6), as 049's force and test commands read it.
						this.registers[register] = (ushort)(values[i] & ~0x80);
						this.registers[StatusWord] |= (ushort)(((values[i] & 0x40) != 0 ? 0x04 : 0) | ((values[i] & 0x10) != 0 ? 0x40 : 0));
					}
				}
				return true;
			}
		}

		/// <summary>
		/// A client gone releases its reservation.
		/// </summary>
		public void Release(object client)
		{
			lock (this.sync)
			{
				if (this.reservationOwner == client)
				{
					this.reservationOwner = null;
				}
			}
		}
	}
}
