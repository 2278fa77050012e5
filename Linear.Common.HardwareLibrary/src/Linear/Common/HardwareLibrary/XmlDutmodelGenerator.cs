/*
 * Turns an XML chip description into a compiled assembly of register classes, and supplies the
 * runtime register and field types those classes build on. GenerateAssemblyFromXmlFile builds a
 * Refly/CodeDom tree, writes it out as C# source and compiles that source against two library
 * assemblies. The tree holds one DutModel class that owns a PmBusDongle, plus one {Name}Reg class
 * per register. Each register class derives from a base chosen by protocol and has one bit-field
 * member and property per XML field. At run time each register object caches its last value, and
 * field objects read and patch bits in that cache through RegFieldBase masks. Bus traffic happens
 * only in ReadNow, WriteNow and SendCommand, so a field WriteNow sends the whole cached register.
 */
using System;
using System.Text;
using System.IO;
using System.Data;
using System.Text.RegularExpressions;
using System.Reflection;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Linq;
using Refly;
using Refly.CodeDom;

using Linear.Common.Interfaces.Dut;
using Linear.Common.Interfaces;
using Linear.Common.RegisterMapping;


namespace Linear.Common.HardwareLibrary
{
	public partial class XmlDutmodelGenerator
	{
		/// <summary>
		/// refDir must hold Linear.Common.HardwareLibrary.dll and Linear.Common.Interfaces.dll, and
		/// assemblyFileName is the output DLL path. An unlisted register protocol or field type
		/// throws NotImplementedException before any source file is written.
		/// </summary>
		public static void GenerateAssemblyFromXmlFile(string refDir, string xmlFile, string assemblyFileName)
		{
			XmlChipDef chip = XmlChipDef.CreateFromFile(xmlFile);
			// The assert fires only in debug builds; the check below throws in every build, since
			// the chip name forms part of the generated namespace.
			Debug.Assert(!string.IsNullOrEmpty(chip.ChipName));
			if (string.IsNullOrEmpty(chip.ChipName))
				throw new SyntaxErrorException("Required Chip attribute 'name' not found!");

			// For example, a chip named ABC yields namespace Linear.Common.DutModel.ABC.
			string modelNameSpace = string.Format("Linear.Common.DutModel.{0}", chip.ChipName);
			NameConformer conformer = new NameConformer();
			conformer.Camelize = false;
			conformer.Capitalize = false;
			NamespaceDeclaration ns = new NamespaceDeclaration(modelNameSpace, conformer);
			ns.Imports.Add("Linear.Common.HardwareLibrary");

			ClassDeclaration dutModelClass = ns.AddClass("DutModel");

			// The generated DutModel constructor takes (ISmBusUtil dc, byte sevenBitAddress) and
			// builds the one PmBusDongle that each register object below receives, so all
			// registers share it.
			ConstructorDeclaration dutModelCons = dutModelClass.AddConstructor();
			ITypeDeclaration smBusUtilType = new TypeTypeDeclaration(typeof(ISmBusUtil));
			ParameterDeclaration smBusUtilParam = dutModelCons.Signature.Parameters.Add(smBusUtilType, "dc");
			ParameterDeclaration sevenBitAddress = dutModelCons.Signature.Parameters.Add(typeof(byte), "sevenBitAddress");
			ITypeDeclaration dongleType = new TypeTypeDeclaration(typeof(PmBusDongle));
			FieldDeclaration dongleMember = dutModelClass.AddField(dongleType, "_dongle");
			dutModelCons.Body.AddAssign(Expr.This.Field(dongleMember), Expr.New(dongleType, Expr.Arg(smBusUtilParam), Expr.Arg(sevenBitAddress)));

			foreach (XmlRegDef reg in chip.Registers)
			{
				// readOnly selects read-only or read-write field classes below. fieldBaseType
				// stays null for SendCommand, which is how the field loop spots registers without
				// a value.
				bool readOnly = true;
				Type regType = null;
				Type interfaceType = null;
				Type fieldBaseType = null;

				// Each protocol fixes three things: the base class of the generated register, the
				// interface type of its field properties and the value width, byte or ushort.
				switch (reg.Protocol)
				{
					case eProtocol.ReadByte:
						regType = typeof(ReadByteRegister);
						interfaceType = typeof(IReadRegByte);
						fieldBaseType = typeof(byte);
						break;

					case eProtocol.ReadWriteByte:
						regType = typeof(ReadWriteByteRegister);
						interfaceType = typeof(IReadWriteRegByte);
						fieldBaseType = typeof(byte);
						readOnly = false;
						break;

					case eProtocol.ReadWord:
						regType = typeof(ReadWordRegister);
						interfaceType = typeof(IReadRegWord);
						fieldBaseType = typeof(ushort);
						break;

					case eProtocol.ReadWriteWord:
						regType = typeof(ReadWriteWordRegister);
						interfaceType = typeof(IReadWriteRegWord);
						fieldBaseType = typeof(ushort);
						readOnly = false;
						break;

					case eProtocol.SendCommand:
						regType = typeof(SendCommandRegister);
						interfaceType = typeof(ISendCommand);
						readOnly = false;
						break;

					default:
						throw new NotImplementedException();
				}

				// The command address becomes a hex literal in the generated source, e.g. 3 gives
				// "0x03", passed to the base constructor after the dongle.
				string cmdAddrSnippet = string.Format("0x{0:X2}", reg.CommandAddress);
				ITypeDeclaration regTypeDecl = new TypeTypeDeclaration(regType);
				// A register named Foo gives a class FooReg deriving from the base type chosen
				// above.
				string newTypeName = string.Format("{0}Reg", reg.Name);
				ClassDeclaration newReg = ns.AddClass(newTypeName);
				newReg.Parent = regTypeDecl;
				ITypeDeclaration newRegTypeDecl = new StringTypeDeclaration(newTypeName);

				ConstructorDeclaration cons = newReg.AddConstructor();
				ParameterDeclaration dongleParam = cons.Signature.Parameters.Add(dongleType, "dongle");
				cons.BaseContructorArgs.Add(Expr.Arg(dongleParam));
				cons.BaseContructorArgs.Add(Expr.Snippet(cmdAddrSnippet));

				foreach (XmlRegFieldDef field in reg.Fields_)
				{
					string fieldMemberName = string.Format("_{0}", field.FieldName);

					// Only Value fields are supported; any other field type stops generation.
					switch (field.FieldType)
					{
						case eFieldType.Value:
							// handled outside switch so fall thru
							break;

						default:
							throw new NotImplementedException();
					}

					Type fieldClassType;
					if (fieldBaseType == typeof(byte))
					{
						fieldClassType = (readOnly ? typeof(ReadOnlyRegFieldByte) : typeof(ReadWriteRegFieldByte));
					}
					else
					{
						if (fieldBaseType == typeof(ushort))
						{
							fieldClassType = (readOnly ? typeof(ReadOnlyRegFieldWord) : typeof(ReadWriteRegFieldWord));
						}
						else
						{
							// SendCommand registers carry no value, so their XML fields are
							// skipped rather than rejected; a null width for any other protocol is
							// unsupported.
							if (reg.Protocol == eProtocol.SendCommand)
							{
								continue;
							}
							else
							{
								throw new NotImplementedException();
							}
						}
					}

					ITypeDeclaration memberFieldType = new TypeTypeDeclaration(fieldClassType);

					string varName = field.FieldName;
					// The comparison ignores case. Register CTRL with field ctrl_EN:
					// fieldMemberName is "_ctrl_EN", and Substring(4 + 2) drops the leading
					// underscore, the register name and the separator, leaving "EN".
					if (varName.ToUpper().StartsWith(reg.Name.ToUpper() + "_"))
						varName = fieldMemberName.Substring(reg.Name.Length + 2);

					// A name like "3V3" becomes "_3V3", since an identifier cannot start with a
					// digit.
					Regex reNumberStart = new Regex(@"^[0-9]");
					if (reNumberStart.IsMatch(varName))
						varName = "_" + varName;

					// The match succeeds if a letter or underscore appears anywhere in varName, so
					// the exception is raised only for names with neither.
					Regex reLegalVarName = new Regex(@"[a-zA-Z_][a-zA-Z0-9_]*");
					Match match = reLegalVarName.Match(varName);
					if (match.Success == false)
					{
						throw new ArgumentException(string.Format("'{0}' is not a valid variable name", varName));
					}

					newReg.Conformer.Capitalize = newReg.Conformer.Camelize = false;
					// The member gets two leading underscores, this one plus the one in
					// fieldMemberName (e.g. "__ctrl_EN"), so it never collides with the property
					// varName.
					FieldDeclaration member = newReg.AddField(memberFieldType, "_" + fieldMemberName);
					// The property is typed as the protocol interface and returns the member; each
					// field class picked above implements the matching interface.
					PropertyDeclaration property = newReg.AddProperty(interfaceType, varName);
					property.Get.Return(Expr.This.Field(member));

					string hiBit = field.HiBit.ToString();
					string loBit = field.LoBit.ToString();

					// The generated constructor passes this register and the literal bit numbers,
					// so each field object works on its own register's cached value.
					cons.Body.AddAssign(
					    Expr.This.Field(member), Expr.New(memberFieldType, Expr.This, Expr.Snippet(hiBit), Expr.Snippet(loBit)));
				}

				string regMemberName = string.Format("_{0}", reg.Name);
				dutModelClass.Conformer.Camelize = newReg.Conformer.Capitalize = true;
				FieldDeclaration regField = dutModelClass.AddField(newRegTypeDecl, regMemberName);
				// DutModel gets a _{Name} field and a property named after the register. Its
				// constructor creates the register with the shared _dongle, referred to by a raw
				// snippet.
				dutModelClass.AddProperty(regField, reg.Name, true, false, false);
				dutModelCons.Body.AddAssign(Expr.This.Field(regField), Expr.New(newRegTypeDecl, Expr.Snippet("_dongle")));
			}

			// The same C# provider both writes the source and compiles it, so both steps share the
			// provider's language rules.
			CodeDomProvider provider = CodeDomProvider.CreateProvider("C#");
			CodeGeneratorOptions options = new CodeGeneratorOptions();
			options.IndentString = "   ";
			options.VerbatimOrder = false;
			// Generated source is written to a fixed file in the temp folder and then compiled from
			// that file, so concurrent runs would overwrite each other.
			string sourceFile = Path.Combine(Path.GetTempPath(), "bob1.cs");
			// Removes source left by a previous run before writing the new file.
			if (File.Exists(sourceFile))
			{
				File.Delete(sourceFile);
			}
			using (StreamWriter sw = new StreamWriter(sourceFile))
			{
				IndentedTextWriter tw = new IndentedTextWriter(sw, "   ");
				CodeCompileUnit cu = new CodeCompileUnit();

				// ToCodeDom yields dictionary entries whose values are CodeNamespace objects; the
				// Contains check stops the same namespace object from being added twice.
				foreach (System.Collections.DictionaryEntry obj in ns.ToCodeDom())
				{
					System.CodeDom.CodeNamespace namespaceDecl = (System.CodeDom.CodeNamespace)obj.Value;
					if (cu.Namespaces.Contains(namespaceDecl) == false)
						cu.Namespaces.Add(namespaceDecl);
				}

				provider.GenerateCodeFromCompileUnit(cu, tw, options);
			}

			// This produces a class library at assemblyFileName, not an executable.
			CompilerParameters compilerParams = new CompilerParameters();
			compilerParams.GenerateExecutable = false;
			compilerParams.OutputAssembly = assemblyFileName;
			compilerParams.ReferencedAssemblies.Add(Path.Combine(refDir, "Linear.Common.HardwareLibrary.dll"));
			compilerParams.ReferencedAssemblies.Add(Path.Combine(refDir, "Linear.Common.Interfaces.dll"));
			CompilerResults results = provider.CompileAssemblyFromFile(compilerParams, sourceFile);

			// Only errors fail the build; then every compiler message is joined into one exception
			// message, one per line.
			if (results.Errors.HasErrors)
			{
				StringBuilder sb = new StringBuilder();

				foreach (CompilerError err in results.Errors)
				{
					sb.AppendFormat("{0}\n", err);
				}

				throw new Exception(sb.ToString());
			}
		}

		/// <summary>
		/// Fields and registers both expose this: ReadNow goes to the device, while ReadLast
		/// returns the cached value without bus traffic.
		/// </summary>
		public interface IReadReg<T>
		{
			T ReadNow { get; }
			T ReadLast { get; }
		}

		/// <summary>
		/// WriteNext changes only the cached value, while WriteNow also writes it out.
		/// </summary>
		public interface IReadWriteReg<T> : IReadReg<T>
		{
			T WriteNow { get; set; }
			T WriteNext { get; set; }
		}

		/// <summary>
		/// Used for registers with no value, where the only operation is issuing the command.
		/// </summary>
		public interface ISendCommand
		{
			void SendCommand();
		}


		public class ReadWriteRegister
		{
			private byte _value;

			public byte ReadNow
			{
				get { return _value; }
			}
		}

		public class RegFieldBase
		{
			protected ushort _mask;
			protected Register _register;

			/// <summary>
			/// hiBit 5, loBit 2: temp 4, 2^4 - 1 = 0xF, shifted by 2 gives mask 0x3C. hiBit must be
			/// at least loBit so the mask is nonzero, because shiftUp and shiftDown loop until they
			/// reach a set low bit.
			/// </summary>
			public RegFieldBase(Register r, int hiBit, int loBit)
			{
				_register = r;
				ushort mask = 0;
				double temp = ((hiBit - loBit) + 1);
				mask = (ushort)(Math.Pow(2, temp) - 1);
				mask = (ushort)(mask << loBit);
				_mask = mask;
			}

			/// <summary>
			/// Strips the mask's trailing zeros, then counts the run of ones, e.g. 0x3C → 0xF → 4.
			/// </summary>
			protected int numBitsInField
			{
				get
				{
					ushort mask = _mask;
					while ((mask & 0x1) != 0x1)
						mask >>= 1;
					int numBitsInField = 0;
					while ((mask & 0x1) == 0x1)
					{
						mask >>= 1;
						numBitsInField++;
					}
					return numBitsInField;
				}
			}

			/// <summary>
			/// Clears the field bits, then ORs in the shifted value: reg 0xFF, mask 0x3C, field 5 →
			/// 0xC3 | 0x14 = 0xD7. fieldValue must fit the field width.
			/// </summary>
			public ushort FieldToReg(ushort regValue, ushort fieldValue)
			{
				ushort retVal = regValue;
				retVal = (ushort)(retVal & ~_mask);
				retVal |= shiftUp(fieldValue);
				return retVal;
			}

			/// <summary>
			/// Masks, then shifts down: 0xD7 &amp; 0x3C = 0x14, and 0x14 &gt;&gt; 2 = 5.
			/// </summary>
			public ushort RegToField(ushort regValue)
			{
				ushort retVal = (ushort)(regValue & _mask);
				retVal = shiftDown(retVal);
				return retVal;
			}

			/// <summary>
			/// Shifts left once per trailing zero of the mask, i.e. by loBit; bits pushed past bit
			/// 15 are lost in the ushort.
			/// </summary>
			protected ushort shiftUp(ushort value)
			{
				ushort mask = _mask;
				ushort val = value;
				while ((mask & 0x1) != 0x1)
				{
					mask >>= 1;
					val <<= 1;
				}
				return val;
			}

			/// <summary>
			/// Mirror of shiftUp: shifts right by loBit to bring the field down to bit 0.
			/// </summary>
			protected ushort shiftDown(ushort value)
			{
				ushort mask = _mask;
				ushort val = value;
				while ((mask & 0x1) != 0x1)
				{
					mask >>= 1;
					val >>= 1;
				}
				return val;
			}
		}

		/// <summary>
		/// A field holds no value of its own; it reads its bits from the register's cache through
		/// GetField.
		/// </summary>
		public class ReadOnlyRegField<T> : RegFieldBase, IReadReg<T>
		{
			readonly ReadRegister<T> _readReg;

			public ReadOnlyRegField(ReadRegister<T> readReg, int hiBit, int loBit) :
				base(readReg, hiBit, loBit)
			{
				_readReg = readReg;
			}

			/// <summary>
			/// Forces a bus read of the whole register and discards that result, then takes this
			/// field from the refreshed cache.
			/// </summary>
			public T ReadNow
			{
				get
				{
					T t = _readReg.ReadNow;
					return ReadLast;
				}
			}

			/// <summary>
			/// No bus access: this is whatever the register last read or last had set.
			/// </summary>
			public T ReadLast
			{
				get
				{
					return _readReg.GetField(this);
				}
			}
		}

		public class ReadOnlyRegFieldWord : ReadOnlyRegField<ushort>, IReadRegWord
		{
			public ReadOnlyRegFieldWord(ReadRegister<ushort> readReg, int hiBit, int loBit) :
				base(readReg, hiBit, loBit)
			{
			}
		}

		public class ReadOnlyRegFieldByte : ReadOnlyRegField<byte>, IReadRegByte
		{
			public ReadOnlyRegFieldByte(ReadRegister<byte> readReg, int hiBit, int loBit) :
				base(readReg, hiBit, loBit)
			{
			}
		}

		public class ReadWriteRegField<T> : ReadOnlyRegField<T>, IReadWriteReg<T>
		{
			readonly ReadWriteRegister<T> _readWriteReg;

			public ReadWriteRegField(ReadWriteRegister<T> readReg, int hiBit, int loBit) :
					base(readReg, hiBit, loBit)
			{
				_readWriteReg = readReg;
			}

			public T WriteNow
			{
				get
				{
					return WriteNext;
				}

				// Patches the field into the register cache, then writes the whole cached value.
				// Other fields go out as last read or set, so calling ReadNow first keeps them
				// current.
				set
				{
					WriteNext = value;
					_readWriteReg.WriteNow = _readWriteReg.ReadLast;
				}
			}

			/// <summary>
			/// Both accessors work only on the register's cache through GetField and SetField.
			/// </summary>
			public T WriteNext
			{
				get
				{
					return _readWriteReg.GetField(this);
				}

				set
				{
					_readWriteReg.SetField(this, value);
				}
			}

		}

		public class ReadWriteRegFieldByte : ReadWriteRegField<byte>, IReadWriteRegByte
		{
			public ReadWriteRegFieldByte(ReadWriteRegister<byte> readReg, int hiBit, int loBit) :
				base(readReg, hiBit, loBit)
			{
			}

			public int X
			{
				get
				{
					return 1;
				}
				set
				{
				}
			}
		}

		public class ReadWriteRegFieldWord : ReadWriteRegField<ushort>, IReadWriteRegWord
		{
			public ReadWriteRegFieldWord(ReadWriteRegister<ushort> readReg, int hiBit, int loBit) :
				base(readReg, hiBit, loBit)
			{
			}
		}


		/// <summary>
		/// Holds the dongle and the one-byte command address that every read, write or command
		/// uses; subclasses supply the actual transfer.
		/// </summary>
		public abstract class Register
		{
			protected byte _commandAddress;
			protected IDongle _dongle;

			public Register(IDongle dongle, byte commandAddress)
			{
				_dongle = dongle;
				_commandAddress = commandAddress;
			}

			protected abstract void doRegRead();
			protected abstract void doRegWrite();
		}


		/// <summary>
		/// _value is the cache all field access works on. It is refreshed from the device only by
		/// doRegRead, which ReadNow calls.
		/// </summary>
		public abstract class ReadRegister<T> : Register, IReadReg<T>
		{
			protected T _value;

			public ReadRegister(IDongle dongle, byte commandAddress) :
				base(dongle, commandAddress)
			{
			}

			public T ReadNow
			{
				get
				{
					doRegRead();
					return ReadLast;
				}
			}

			public T ReadLast
			{
				get { return _value; }
			}

			protected void throwNonWritable()
			{
				throw new InvalidOperationException("You may now write a read-only register");
			}

			/// <summary>
			/// Fields call back into the register so that the register's own width governs the
			/// cast. Read-only registers throw from SetField.
			/// </summary>
			internal abstract T GetField(ReadOnlyRegField<T> field);
			internal abstract void SetField(ReadOnlyRegField<T> field, T value);
		}

		public abstract class ReadWriteRegister<T> : ReadRegister<T>
		{
			public ReadWriteRegister(IDongle dongle, byte commandAddress) :
				base(dongle, commandAddress)
			{
			}

			/// <summary>
			/// Setter only: stores the whole value in the cache, then doRegWrite sends it.
			/// </summary>
			public T WriteNow
			{
				set
				{
					WriteNext = value;
					doRegWrite();
				}
			}

			/// <summary>
			/// Cache only; nothing is sent until WriteNow is set, either here or through a field's
			/// WriteNow.
			/// </summary>
			public T WriteNext
			{
				set { _value = value; }
			}

			/// <summary>
			/// Convert.ToByte throws OverflowException when the value exceeds 255.
			/// </summary>
			protected void doWriteByte()
			{
				_dongle.WriteByte(_commandAddress, Convert.ToByte(_value));
			}

			protected void doWriteWord()
			{
				_dongle.WriteWord(_commandAddress, Convert.ToUInt16(_value));
			}
		}

		public class ReadByteRegister : ReadRegister<byte>
		{
			public ReadByteRegister(IDongle dongle, byte commandAddress) :
				base(dongle, commandAddress)
			{
			}

			protected override void doRegRead()
			{
				_value = _dongle.ReadByte(_commandAddress);
			}

			protected override void doRegWrite() { throwNonWritable(); }

			/// <summary>
			/// The byte value widens to ushort for masking, and the result is cast back to byte.
			/// </summary>
			internal override byte GetField(ReadOnlyRegField<byte> field)
			{
				return (byte)field.RegToField(_value);
			}

			/// <summary>
			/// Read-only registers take no field writes; ReadOnlyRegField never calls this.
			/// </summary>
			internal override void SetField(ReadOnlyRegField<byte> field, byte fieldValue)
			{
				throw new NotImplementedException();
			}
		}

		public class ReadWriteByteRegister : ReadWriteRegister<byte>
		{
			public ReadWriteByteRegister(IDongle dongle, byte commandAddress) :
				base(dongle, commandAddress)
			{
			}

			protected override void doRegRead()
			{
				_value = _dongle.ReadByte(_commandAddress);
			}

			protected override void doRegWrite()
			{
				_dongle.WriteByte(_commandAddress, _value);
			}

			internal override byte GetField(ReadOnlyRegField<byte> field)
			{
				return (byte)field.RegToField(_value);
			}

			/// <summary>
			/// The cast back to byte drops bits above 7, so fields of byte registers must lie
			/// within bits 0–7.
			/// </summary>
			internal override void SetField(ReadOnlyRegField<byte> field, byte fieldValue)
			{
				_value = (byte)field.FieldToReg(_value, fieldValue);
			}
		}

		/// <summary>
		/// Has no value: SendCommand and doRegWrite both issue the command address alone, and
		/// reading throws.
		/// </summary>
		public class SendCommandRegister : Register, ISendCommand
		{
			public SendCommandRegister(IDongle dongle, byte commandAddress) :
				base(dongle, commandAddress)
			{
			}

			public void SendCommand()
			{
				_dongle.SendCommand(_commandAddress);
			}

			protected override void doRegRead()
			{
				throw new InvalidOperationException("A SendCommand Register cannot be read!");
			}

			protected override void doRegWrite()
			{
				_dongle.SendCommand(_commandAddress);
			}
		}

		/// <summary>
		/// Word-wide read-only register: reads 16 bits from the dongle and rejects writes.
		/// </summary>
		public class ReadWordRegister : ReadRegister<ushort>
		{
			public ReadWordRegister(IDongle dongle, byte commandAddress) :
					base(dongle, commandAddress)
			{
			}

			protected override void doRegRead()
			{
				_value = _dongle.ReadWord(_commandAddress);
			}

			protected override void doRegWrite() { throwNonWritable(); }

			internal override ushort GetField(ReadOnlyRegField<ushort> field)
			{
				return field.RegToField(_value);
			}

			internal override void SetField(ReadOnlyRegField<ushort> field, ushort value)
			{
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Word-wide counterpart of ReadWriteByteRegister, using 16-bit dongle reads and writes.
		/// </summary>
		public class ReadWriteWordRegister : ReadWriteRegister<ushort>
		{
			public ReadWriteWordRegister(IDongle dongle, byte commandAddress) :
				base(dongle, commandAddress)
			{
			}

			protected override void doRegRead()
			{
				_value = _dongle.ReadWord(_commandAddress);
			}

			protected override void doRegWrite()
			{
				_dongle.WriteWord(_commandAddress, _value);
			}

			internal override ushort GetField(ReadOnlyRegField<ushort> field)
			{
				return field.RegToField(_value);
			}

			/// <summary>
			/// The same patch-in-cache step as the byte register, without the narrowing cast.
			/// </summary>
			internal override void SetField(ReadOnlyRegField<ushort> field, ushort value)
			{
				_value = field.FieldToReg(_value, value);
			}
		}

	}
}
