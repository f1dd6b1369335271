/*
 * Matches operation requests (a name plus argument data types) to factories that create executable
 * operations, and implements the built-in Set, Not and AddToList operations.
 * OperationFactoriesManager.Initialize fills a dictionary from signature to factory, first with
 * six built-in factories and then with factories found in DLLs in a folder. GetOperation returns
 * null until Initialize has run. For a request, GetOperation takes the first key whose
 * SupportsSignature accepts it, and that key's factory creates a new operation from the first of
 * its own signatures that accepts it. An operation's Execute then checks the operand attributes
 * itself and either returns a result attribute or changes the first operand in place and returns
 * null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using ArchitectureLayer.Architecture.Shared;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.DataTypes.Enums;
using ParametersManager.Descriptors.DataTypes.Mixed;

namespace ParametersManager.Operations
{
  /// <summary>
  /// Placeholder data type with the id "GenericList". The private constructor makes _ListType the
  /// only instance.
  /// </summary>
  sealed class ListType : GenericListType
  {
    private ListType()
      : base("GenericList")
    {
    }

    internal static readonly ListType _ListType = new ListType();

    // A signature-only type: it stands for any list, so it parses no value and instantiates no attribute itself.
    public override bool CanParse(string value)
    {
      return false;
    }

    public override Valorizations.Attributes.Attribute InstantiateAttribute(string attributeId, bool asConstant, string initialValue)
    {
      // The exception message is this type's Id.
      throw new NotSupportedException(Id);
    }
  }

  /// <summary>
  /// Placeholder data type with the id "GenericRegister".
  /// SetFromRegisterToRegisterOperationSignature uses it for both of its arguments, and
  /// _RegisterType is the only instance.
  /// </summary>
  class RegisterType : GenericRegisterType
  {
    private RegisterType()
      : base("GenericRegister")
    {
    }

    internal static readonly RegisterType _RegisterType = new RegisterType();

    // A signature-only type: it stands for any register, so it parses no value and instantiates no attribute itself.
    public override bool CanParse(string value)
    {
      return false;
    }

    public override Valorizations.Attributes.Attribute InstantiateAttribute(string attributeId, bool asConstant, string initialValue)
    {
      throw new NotSupportedException(Id);
    }
  }

  /// <summary>
  /// Adds a return type to a signature, plus NewOperation so a factory can build the operation the
  /// signature stands for.
  /// </summary>
  public abstract class OperationSignatureBase : OperationSignature
  {
    protected readonly IDataType returnType;

    public abstract Operation NewOperation();

    protected OperationSignatureBase(IDataType returnType, string operationName, params IDataType[] operationArguments) :
      base(operationName, operationArguments)
    {
      this.returnType = returnType;
    }

    /// <summary>
    /// This constructor never assigns returnType, so ReturnType stays null.
    /// </summary>
    protected OperationSignatureBase(string operationName, params IDataType[] operationArguments) :
      base(operationName, operationArguments)
    {
    }

    public IDataType ReturnType
    {
      get
      {
        return returnType;
      }
    }
  }

  /// <summary>
  /// Builds the operation by calling OperationType's parameterless constructor, so every call to
  /// NewOperation yields a fresh instance.
  /// </summary>
  class OperationSignatureBase<OperationType> : OperationSignatureBase
    where OperationType : Operation, new()
  {
    internal OperationSignatureBase(IDataType returnType, string operationName, params IDataType[] operationArguments) :
      base(returnType, operationName, operationArguments)
    { }

    /// <summary>
    /// Passes null as the return type, so ReturnType is null for signatures built this way.
    /// </summary>
    public OperationSignatureBase(string operationName, params IDataType[] operationArguments) :
      base(null, operationName, operationArguments)
    { }

    public override Operation NewOperation()
    {
      return new OperationType();
    }
  }

  public abstract class Operation : IOperation
  {
    public const int FirstArrayElement = 0;
    public const int OneArgument = 1;
    public const string OperationResultSeparator = "_";
    public const int SecundArrayElement = 1;
    public const int ThirdArrayElement = 2;
    public const int TwoArguments = 2;
    protected IDataType returnType;

    public abstract IAttribute Execute(params IAttribute[] operands);

    protected ICollection<OperationSignatureBase> operationSignatures = new List<OperationSignatureBase>();

    /// <summary>
    /// Only the first signature supplies the return type, and an empty sequence leaves it null. The
    /// sequence is enumerated twice (the loop and the list copy), so it must give the same items
    /// both times, as the arrays and lists passed here do.
    /// </summary>
    protected Operation(IEnumerable<OperationSignatureBase> operationSignatures)
    {
      IDataType returnType = null;

      foreach (OperationSignatureBase signature in operationSignatures)
      {
        returnType = signature.ReturnType;
        break;
      }

      this.returnType = returnType;

      // The list copy means later changes to the caller's collection do not reach this operation.
      this.operationSignatures = new List<OperationSignatureBase>(operationSignatures);
    }

    /// <summary>
    /// Returns a new list on each call, so adding to or removing from it leaves the operation's own
    /// signatures unchanged. The signature objects themselves are shared, not copied.
    /// </summary>
    public IList<OperationSignatureBase> OperationSignatures
    {
      get
      {
        List<OperationSignatureBase> clone = new List<OperationSignatureBase>();

        foreach (OperationSignatureBase signature in operationSignatures)
        {
          clone.Add(signature);
        }

        return clone;
      }
    }

    public IDataType ReturnType
    {
      get
      {
        return returnType;
      }
    }
  }

  /// <summary>
  /// Thrown by the Execute methods here when the operand count, a null operand, a constant target
  /// or a failed signature match rules the call out.
  /// </summary>
  public class OperandsNotValidException : Exception
  {
    private const string _OPERAND_NOT_VALID_MESSAGE = "Operands are not valid";

    public OperandsNotValidException() 
      : base(_OPERAND_NOT_VALID_MESSAGE)
    { }

    public OperandsNotValidException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    { }

    public OperandsNotValidException(string message, Exception innerException)
      : base(message, innerException)
    { }

    public OperandsNotValidException(string message)
      : base(message)
    { }
  }
}

namespace ParametersManager.Operations
{
  using BinaryLogic;
  using UnaryLogic;
  using Operations;
  using Comparison;
  using List;
  using Conversions;

  /// <summary>
  /// Manager der Operationsssignaturen. Laden der External Pakete und initialisierung der Default Signaturen.
  /// </summary>
  public sealed class OperationFactoriesManager
  {
    /// <summary>
    /// Built-in factories go in first, so the folder scan below can skip external signatures that a
    /// built-in one already supports. Dictionary.Add throws ArgumentException for a key that is
    /// already present, so one factory registering an equal signature twice makes this method fail.
    /// </summary>
    public void Initialize(string folder)
    {
      BinaryLogicOperationFactory binaryLogicOperationFactory = new BinaryLogicOperationFactory();
      UnaryLogicOperationFactory unaryLogicOperationFactory = new UnaryLogicOperationFactory();
      OperationOperationFactory operationOperationFactory = new OperationOperationFactory();
      ComparisonOperationfactory comparisonOperationfactory = new ComparisonOperationfactory();
      ListOperationsFactory listOperationsFactory = new ListOperationsFactory();
      ConversionOperationsFactory conversionOperationsFactory = new ConversionOperationsFactory();

      AddOperationFactory(binaryLogicOperationFactory);
      AddOperationFactory(unaryLogicOperationFactory);
      AddOperationFactory(operationOperationFactory);
      AddOperationFactory(comparisonOperationfactory);
      AddOperationFactory(listOperationsFactory);
      AddOperationFactory(conversionOperationsFactory);

      // The scan has already removed signatures that are supported by an existing key or by an
      // earlier DLL, so these Adds do not collide on that account.
      foreach (KeyValuePair<OperationSignatureBase, OperationFactory> pair in GetFactoriesFromFolder(folder))
      {
        operationFactories.Add(pair.Key, pair.Value);
      }
    }

    /// <summary>
    /// Returns an empty dictionary when the folder does not exist. Each signature is tested in one
    /// direction, as existing.SupportsSignature(new). Example: an external "Set"(Int16, Int16) is
    /// dropped because the built-in Set signature for Int16 accepts it. Among DLLs, the first one
    /// to offer a signature keeps it, so the order in which GetFiles lists the files decides ties.
    /// </summary>
    public Dictionary<OperationSignatureBase, OperationFactory> GetFactoriesFromFolder(string folder)
    {
      Dictionary<OperationSignatureBase, OperationFactory> factories = new Dictionary<OperationSignatureBase, OperationFactory>();

      if (Directory.Exists(folder))
      {
        DirectoryInfo directoryInfo = new DirectoryInfo(folder);
        foreach (FileInfo fileInfo in directoryInfo.GetFiles("*.dll"))
        {
          foreach (OperationFactory factory in _GetOperationFactories(fileInfo.FullName))
          {
            foreach (OperationSignatureBase signature in factory.GetOperationSignatures())
            {
              bool signatureAdded = false;
              foreach (OperationSignatureBase alreadyAddedSignature in operationFactories.Keys)
              {
                if (alreadyAddedSignature.SupportsSignature(signature))
                {
                  signatureAdded = true;
                  break;
                }
              }

              if (!signatureAdded)
              {
                foreach (OperationSignatureBase alreadyAddedSignature in factories.Keys)
                {
                  if (alreadyAddedSignature.SupportsSignature(signature))
                  {
                    signatureAdded = true;
                    break;
                  }
                }
              }

              if (!signatureAdded)
              {
                factories.Add(signature, factory);
              }
            }
          }
        }
      }

      return factories;
    }

    /// <summary>
    /// Keys each signature to the factory that declared it. A duplicate key makes Dictionary.Add
    /// throw.
    /// </summary>
    private void AddOperationFactory(OperationFactory operationFactory)
    {
      foreach (OperationSignatureBase signature in operationFactory.GetOperationSignatures())
      {
        operationFactories.Add(signature, operationFactory);
      }
    }

    /// <summary>
    /// Returns null when no key supports the request, or when the matching factory's own lookup
    /// returns null. The factory searches its whole list again, so the operation may come from an
    /// earlier signature of the same factory than the key that matched here.
    /// </summary>
    public IOperation GetOperation(OperationSignature signature)
    {
      Operation operation = null;

      foreach (KeyValuePair<OperationSignatureBase, OperationFactory> pair in operationFactories)
      {
        if (pair.Key.SupportsSignature(signature))
        {
          operation = pair.Value.GetNewOperation(signature);
          break;
        }
      }

      return operation;
    }

    /// <summary>
    /// A new list on each call, so callers cannot change the registry through it.
    /// </summary>
    public IList<OperationSignature> GetSupportedOperations()
    {
      List<OperationSignature> supportedOperations = new List<OperationSignature>();
      foreach (OperationSignatureBase signature in operationFactories.Keys)
      {
        supportedOperations.Add(signature);
      }
      return supportedOperations;
    }

    /// <summary>
    /// Metodos estaticos para la gestion de essambles externos
    /// </summary>
    public static IList<OperationFactory> _GetOperationFactories(string assemblyPath)
    {
      // Scans the assemblies already in the AppDomain for one whose Location equals the path
      // (ordinal, case-sensitive), so the same file is not loaded twice. Reading Location can
      // throw for some assemblies, for example dynamic ones, which is why the empty catch lets the
      // loop go on.
      List<OperationFactory> factories = new List<OperationFactory>();
      Assembly assembly = null;

      foreach (Assembly loadedAssembly in AppDomain.CurrentDomain.GetAssemblies())
      {
        try
        {
          if (loadedAssembly.Location.Equals(assemblyPath))
          {
            assembly = loadedAssembly;
            break;
          }
        }
        catch { }
      }

      if (assembly == null)
      {
        assembly = Assembly.LoadFrom(assemblyPath);

        // When CsUtils.CheckAssemblySignature rejects a newly loaded assembly, the method returns
        // no factories from it.
        if (!CsUtils.CheckAssemblySignature(assembly))
        {
          return factories;
        }
      }

      Type[] types = null;

      try
      {
        // GetTypes throws when some types cannot be loaded. The failure is rethrown as
        // FactoryException with the assembly name and path, and that aborts the whole folder scan.
        types = assembly.GetTypes();
      }
      catch (Exception exception)
      {
        throw new FactoryException(assembly.ToString(), assemblyPath, exception);
      }

      foreach (Type type in types)
      {
        // Every concrete type that is or derives from OperationFactory is instantiated by full
        // name through its parameterless constructor.
        if (typeof(OperationFactory).IsAssignableFrom(type) &&
            !type.IsAbstract)
        {
          object attribute = assembly.CreateInstance(type.FullName);

          factories.Add(attribute as OperationFactory);
        }
      }

      return factories;
    }

    /// <summary>
    /// Registry of signature to factory. Initialize fills it, and GetOperation,
    /// GetSupportedOperations and the folder scan read it.
    /// </summary>
    readonly Dictionary<OperationSignatureBase, OperationFactory> operationFactories = new Dictionary<OperationSignatureBase, OperationFactory>();
  }
}

namespace ParametersManager.Operations
{
  /// <summary>
  /// Clase base para la creación de las operaciones.
  /// </summary>
  public abstract class OperationFactory
  {
    /// <summary>
    /// Stays empty unless a constructor replaces it or a subclass calls AddSignatures.
    /// </summary>
    protected readonly IList<OperationSignatureBase> signatures = new List<OperationSignatureBase>();

    protected OperationFactory(IList<OperationSignatureBase> signatures)
    {
      // Keeps the caller's list itself, not a copy. AddSignatures then writes into that list, and
      // throws NotSupportedException if the list is read-only, such as an array.
      this.signatures = signatures;
    }

    protected OperationFactory()
    { }

    /// <summary>
    /// The first signature in list order that supports the request creates the operation. Returns
    /// null when none does.
    /// </summary>
    public virtual Operation GetNewOperation(OperationSignature signature)
    {
      Operation operation = null;

      foreach (OperationSignatureBase operationSignature in signatures)
      {
        if (operationSignature.SupportsSignature(signature))
        {
          operation = operationSignature.NewOperation();
          break;
        }
      }

      return operation;
    }

    /// <summary>
    /// Returns the live list. OperationFactoriesManager enumerates it to build its registry.
    /// </summary>
    public IList<OperationSignatureBase> GetOperationSignatures()
    {
      return signatures;
    }

    /// <summary>
    /// The built-in factories construct a throwaway operation only to harvest its signatures
    /// through this method.
    /// </summary>
    protected void AddSignatures(Operation operation)
    {
      foreach (OperationSignatureBase signature in operation.OperationSignatures)
      {
        signatures.Add(signature);
      }
    }
  }

  public class OperationSignature
  {
    protected readonly IList<IDataType> arguments;
    protected readonly string name;

    public OperationSignature(string operationName, params IDataType[] operationArguments)
    {
      this.name = operationName;
      // Copies the params array, so the caller cannot change the arguments afterwards.
      this.arguments = new List<IDataType>(operationArguments);
    }

    public string Name
    {
      get
      {
        return name;
      }
    }

    public IList<IDataType> Arguments
    {
      get
      {
        return arguments;
      }
    }

    /// <remarks>
    /// One signature supports another signature if both has the same name
    /// the same number of arguments and each argument from this signature
    /// supports the correspondent argument of the other signature
    /// </remarks>
    public virtual bool SupportsSignature(OperationSignature signature)
    {
      // Name matching is ordinal and case-sensitive. The argument check runs in one direction:
      // this signature's argument at each position must support the request's argument at that
      // position.
      bool supported = name.Equals(signature.Name);

      if (supported)
      {
        supported = arguments.Count == signature.Arguments.Count;
      }

      if (supported)
      {
        for (int index = 0; index < arguments.Count; index++)
        {
          IDataType argument1 = arguments[index];
          IDataType argument2 = signature.Arguments[index];

          supported = argument1.SupportsType(argument2);

          if (!supported)
          {
            break;
          }
        }
      }

      return supported;
    }
  }
}

namespace ParametersManager.Operations.Operations
{
  /// <summary>
  /// Exposes every Set variant, taken from SetOperation's static signature array.
  /// </summary>
  sealed class OperationOperationFactory : OperationFactory
  {
    public OperationOperationFactory()
    {
      AddSignatures(new SetOperation());
    }
  }

  sealed class SetOperation : Operation
  {
    /// <summary>
    /// Order matters: Execute uses the first entry whose CheckArguments accepts the operand types.
    /// The same-type entries come first, then the numeric-to-enum, string-to-enum,
    /// numeric-to-mixed, string-to-mixed, register and enum-to-enum entries. Every element must be
    /// a SetOperationSignature, because Execute casts each one to that type.
    /// </summary>
    internal static readonly OperationSignatureBase[] s_OperationSignatureBaseArray = new OperationSignatureBase[]
          {
               new SetOperationSignature(BooleanTypeFactory._BooleanType)
              ,new SetOperationSignature(StringTypeFactory._StringType)
      ,new SetOperationSignature(Int16TypeFactory._Int16Type)
      ,new SetOperationSignature(Int32TypeFactory._Int32Type)
      ,new SetOperationSignature(UInt16TypeFactory._UInt16Type)
      ,new SetOperationSignature(UInt32TypeFactory._UInt32Type)
      ,new SetOperationSignature(ListTypeFactory._ListOfInt16Type)
      ,new SetOperationSignature(ListTypeFactory._ListOfInt32Type)
      ,new SetOperationSignature(ListTypeFactory._ListOfUInt16Type)
      ,new SetOperationSignature(ListTypeFactory._ListOfUInt32Type)
      ,new SetOperationSignature(ListTypeFactory._ListOfStringsType)
      ,new SetFromNumericToEnumOperationSignature(Conversions.FromEnum.InternalEnumInt16Type._Type, Int16TypeFactory._Int16Type)
      ,new SetFromNumericToEnumOperationSignature(Conversions.FromEnum.InternalEnumInt32Type._Type, Int32TypeFactory._Int32Type)
      ,new SetFromNumericToEnumOperationSignature(Conversions.FromEnum.InternalEnumUInt16Type._Type, UInt16TypeFactory._UInt16Type)
      ,new SetFromNumericToEnumOperationSignature(Conversions.FromEnum.InternalEnumUInt32Type._Type, UInt32TypeFactory._UInt32Type)
      ,new SetFromStringToEnumOperationSignature(Conversions.FromEnum.InternalEnumInt16Type._Type)
      ,new SetFromStringToEnumOperationSignature(Conversions.FromEnum.InternalEnumInt32Type._Type)
      ,new SetFromStringToEnumOperationSignature(Conversions.FromEnum.InternalEnumUInt16Type._Type)
      ,new SetFromStringToEnumOperationSignature(Conversions.FromEnum.InternalEnumUInt32Type._Type)
      ,new SetFromNumericToMixedOperationSignature(Conversions.FromMixed.InternalMixedInt16Type._Type, Int16TypeFactory._Int16Type)
      ,new SetFromNumericToMixedOperationSignature(Conversions.FromMixed.InternalMixedInt32Type._Type, Int32TypeFactory._Int32Type)
      ,new SetFromNumericToMixedOperationSignature(Conversions.FromMixed.InternalMixedUInt16Type._Type, UInt16TypeFactory._UInt16Type)
      ,new SetFromNumericToMixedOperationSignature(Conversions.FromMixed.InternalMixedUInt32Type._Type, UInt32TypeFactory._UInt32Type)
      ,new SetFromStringToMixedOperationSignature(Conversions.FromMixed.InternalMixedInt16Type._Type)
      ,new SetFromStringToMixedOperationSignature(Conversions.FromMixed.InternalMixedInt32Type._Type)
      ,new SetFromStringToMixedOperationSignature(Conversions.FromMixed.InternalMixedUInt16Type._Type)
      ,new SetFromStringToMixedOperationSignature(Conversions.FromMixed.InternalMixedUInt32Type._Type)
      ,new SetFromRegisterToRegisterOperationSignature()
      ,new SetFromEnumToEnumOperationSignature(Conversions.FromEnum.InternalEnumInt16Type._Type)
      ,new SetFromEnumToEnumOperationSignature(Conversions.FromEnum.InternalEnumInt32Type._Type)
      ,new SetFromEnumToEnumOperationSignature(Conversions.FromEnum.InternalEnumUInt16Type._Type)
      ,new SetFromEnumToEnumOperationSignature(Conversions.FromEnum.InternalEnumUInt32Type._Type)        
          };

    public SetOperation()
      : base(s_OperationSignatureBaseArray)
    { }

    /// <summary>
    /// Writes the second operand into the first. It needs exactly two operands, neither null, and a
    /// target that is not constant. The target is changed in place, so the method returns null on
    /// success.
    /// </summary>
    public override IAttribute Execute(params IAttribute[] operands)
    {
      if (operands.Length != 2)
      {
        throw new OperandsNotValidException();
      }

      IAttribute first = operands[0];
      IAttribute second = operands[1];

      if (first == null ||
          second == null)
      {
        throw new OperandsNotValidException();
      }

      if (first.IsConstant())
      {
        throw new OperandsNotValidException();
      }

      bool executed = false;

      // Matches on the operands' actual data types, not on the signature through which the
      // operation was requested. The first accepting entry in array order performs the change.
      foreach (SetOperationSignature signature in operationSignatures)
      {
        if (signature.CheckArguments(first.DataType, second.DataType))
        {
          signature.ExecuteSet(first, second);
          executed = true;
          break;
        }
      }

      if (!executed)
      {
        throw new OperandsNotValidException();
      }

      return null;
    }
  }

  /// <summary>
  /// Every Set signature is named "Set", takes two argument types and has a null return type. The
  /// one-type constructor uses the same type for target and source.
  /// </summary>
  class SetOperationSignature : OperationSignatureBase<SetOperation>
  {
    internal const string _SetOperationName = "Set";

    internal SetOperationSignature(IDataType operandType)
      : base(null, _SetOperationName, operandType, operandType)
    { }

    internal SetOperationSignature(IDataType firstOperandType, IDataType secundOperandType)
      : base(null, _SetOperationName, firstOperandType, secundOperandType)
    { }

    /// <summary>
    /// Unlike the base rule, which compares position by position, this decision goes to
    /// CheckArguments, so each subclass's own pairing rule also governs lookup through the
    /// factories.
    /// </summary>
    public override bool SupportsSignature(OperationSignature signature)
    {
      bool supported = name.Equals(signature.Name);

      if (supported)
      {
        supported = arguments.Count == signature.Arguments.Count;
      }

      if (supported)
      {
        // This signature must declare exactly two arguments. The request is checked against that
        // count on the line above.
        supported = arguments.Count == 2;
      }

      if (supported)
      {
        IDataType argument1 = signature.Arguments[0];
        IDataType argument2 = signature.Arguments[1];

        supported = CheckArguments(argument1, argument2);
      }

      return supported;
    }

    /// <summary>
    /// Both types must have the same Id (ordinal comparison), and this signature's first type must
    /// support the target type. Example: with the Int16 entry, an Int16 target and an Int16 source
    /// pass. An Int16 target with an Int32 source fails here when their Ids differ, and the search
    /// moves on to later entries.
    /// </summary>
    public virtual bool CheckArguments(IDataType argument1, IDataType argument2)
    {
      bool supported = argument1.Id.Equals(argument2.Id);

      if (supported)
      {
        supported = arguments[0].SupportsType(argument1);
      }

      return supported;
    }

    public virtual void ExecuteSet(IAttribute firstOperand, IAttribute secondOperand)
    {
      // The source value reaches the target as an object through AsObject, and the target
      // attribute's ChangeFrom decides how to apply it.
      firstOperand.ChangeFrom(null, secondOperand.AsObject(), true);
    }
  }

  sealed class SetFromNumericToEnumOperationSignature : SetOperationSignature
  {
    private DataType targetType;

    internal SetFromNumericToEnumOperationSignature(IDataType firstOperandType, IDataType secundOperandType)
      : base(firstOperandType, secundOperandType)
    {
      // The first operand type must be a DataType, otherwise this cast throws InvalidCastException
      // during static initialization.
      targetType = (DataType)firstOperandType;
    }

    /// <summary>
    /// Accepts when the target is an AbstractEnumType and the source data type object's runtime
    /// class is the class of the enum's internal type, or derives from it. The signature's own
    /// argument types are not consulted, so the first numeric-to-enum entry in the array accepts
    /// every qualifying pair, whatever its width.
    /// </summary>
    public override bool CheckArguments(IDataType argument1, IDataType argument2)
    {
      bool supported = false;

      if (argument1 != null && argument2 != null)
      {
        AbstractEnumType enumType = argument1 as AbstractEnumType;

        if (enumType != null)
        {
          supported = enumType.GetInternalType().GetType().IsAssignableFrom(argument2.GetType());
        }
      }

      return supported;
    }
  }

  sealed class SetFromNumericToMixedOperationSignature : SetOperationSignature
  {
    private DataType targetType;

    internal SetFromNumericToMixedOperationSignature(IDataType firstOperandType, IDataType secundOperandType)
      : base(firstOperandType, secundOperandType)
    {
      targetType = (DataType)firstOperandType;
    }

    /// <summary>
    /// Same rule as the enum case, applied to AbstractMixedType: the source's data type class must
    /// be assignable to the class of the mixed type's internal type. The entry's own arguments are
    /// not read, so the first such entry in the array takes every qualifying pair.
    /// </summary>
    public override bool CheckArguments(IDataType argument1, IDataType argument2)
    {
      bool supported = false;

      if (argument1 != null && argument2 != null)
      {
        AbstractMixedType mixedType = argument1 as AbstractMixedType;

        if (mixedType != null)
        {
          supported = mixedType.GetInternalType().GetType().IsAssignableFrom(argument2.GetType());
        }
      }

      return supported;
    }
  }

  sealed class SetFromRegisterToRegisterOperationSignature : SetOperationSignature
  {
    internal SetFromRegisterToRegisterOperationSignature()
      : base(RegisterType._RegisterType)
    { }

    /// <summary>
    /// At least one of the two types must be supported by the register placeholder, and the runtime
    /// class of one data type object must match, or derive from, the other's. The check runs in
    /// both directions, so either operand may be the more derived one.
    /// </summary>
    public override bool CheckArguments(IDataType argument1, IDataType argument2)
    {
      bool supported = Arguments[0].SupportsType(argument1) || Arguments[0].SupportsType(argument2);

      if (supported)
      {
        supported = argument1.GetType().IsInstanceOfType(argument2) || argument2.GetType().IsInstanceOfType(argument1);
      }

      return supported;
    }
  }

  sealed class SetFromEnumToEnumOperationSignature : SetOperationSignature
  {
    private DataType targetType;

    internal SetFromEnumToEnumOperationSignature(DataType targetType)
      : base(targetType)
    {
      this.targetType = targetType;
    }

    /// <summary>
    /// Same shape as the register rule, but tested against this entry's target enum type. One
    /// operand type must be supported by targetType, and the two data type objects must be of the
    /// same class or one of the other's subclass.
    /// </summary>
    public override bool CheckArguments(IDataType argument1, IDataType argument2)
    {
      bool supported = targetType.SupportsType(argument1) || targetType.SupportsType(argument2);

      if (supported)
      {
        supported = argument1.GetType().IsInstanceOfType(argument2) || argument2.GetType().IsInstanceOfType(argument1);
      }

      return supported;
    }

    public override void ExecuteSet(IAttribute firstOperand, IAttribute secondOperand)
    {
      // Copies the source enum's object value into the target, as the base class does.
      firstOperand.ChangeFrom(null, secondOperand.AsObject(), true);
    }
  }

  sealed class SetFromStringToEnumOperationSignature : SetOperationSignature
  {
    private DataType targetType;

    internal SetFromStringToEnumOperationSignature(DataType targetType)
      : base(targetType, StringTypeFactory._StringType)
    {
      this.targetType = targetType;
    }

    /// <summary>
    /// The target must be supported by this entry's enum type, and the source's data type object
    /// must be a StringType.
    /// </summary>
    public override bool CheckArguments(IDataType argument1, IDataType argument2)
    {
      bool supported = targetType.SupportsType(argument1);

      if (supported)
      {
        supported = argument2 is StringType;
      }

      return supported;
    }

    public override void ExecuteSet(IAttribute firstOperand, IAttribute secondOperand)
    {
      // The text form of the source goes to ChangeFromString, so parsing it into an enum value is
      // left to the target attribute.
      firstOperand.ChangeFromString(null, secondOperand.AsString());
    }
  }

  sealed class SetFromStringToMixedOperationSignature : SetOperationSignature
  {
    private DataType targetType;

    internal SetFromStringToMixedOperationSignature(DataType targetType)
      : base(targetType, StringTypeFactory._StringType)
    {
      this.targetType = targetType;
    }

    /// <summary>
    /// The target must be supported by this entry's mixed type, and the source's data type object
    /// must be a StringType.
    /// </summary>
    public override bool CheckArguments(IDataType argument1, IDataType argument2)
    {
      bool supported = targetType.SupportsType(argument1);

      if (supported)
      {
        supported = argument2 is StringType;
      }

      return supported;
    }

    public override void ExecuteSet(IAttribute firstOperand, IAttribute secondOperand)
    {
      // As with enums, the target attribute parses the source's text form.
      firstOperand.ChangeFromString(null, secondOperand.AsString());
    }
  }
}

namespace ParametersManager.Operations.UnaryLogic
{
  sealed class NotOperation : Operation
  {
    private const string NotOperationName = "Not";

    /// <summary>
    /// One signature, Not(Boolean) returning Boolean. It is a static instance shared by every
    /// NotOperation.
    /// </summary>
    internal static readonly OperationSignatureBase<NotOperation> s_NotOperationSignature = new OperationSignatureBase<NotOperation>(BooleanTypeFactory._BooleanType, NotOperationName, BooleanTypeFactory._BooleanType);

    public NotOperation()
      : base(new List<OperationSignatureBase>(new OperationSignatureBase[] { s_NotOperationSignature }))
    { }

    /// <summary>
    /// Needs exactly one non-null BooleanAttribute. The operand is never modified; the negation
    /// comes back as a new attribute.
    /// </summary>
    public override IAttribute Execute(params IAttribute[] operands)
    {
      if (operands.Length != 1)
      {
        throw new OperandsNotValidException();
      }

      IAttribute operand = operands[0];

      if (operand == null)
      {
        throw new OperandsNotValidException();
      }

      if (!(typeof(BooleanAttribute).IsInstanceOfType(operand)))
      {
        throw new OperandsNotValidException();
      }

      BooleanAttribute booleanOperand = (BooleanAttribute)operand;

      // The negated value is built as text because InstantiateAttribute takes the initial value as
      // a string.
      string valueToSet = "True";

      if (booleanOperand.AsBoolean())
      {
        valueToSet = "False";
      }

      // The result Id joins the operation name and the operand Id with the separator. Example:
      // operand "Flag" holding true yields a constant attribute "Not_Flag" with the value "False".
      StringBuilder v = new StringBuilder();

      v.Append(NotOperationName);
      v.Append(OperationResultSeparator);
      v.Append(booleanOperand.Id);

      // The result is created as a constant. The as-cast gives null if the instantiated attribute
      // is not a BooleanAttribute.
      return BooleanTypeFactory._BooleanType.InstantiateAttribute(v.ToString(),
        true, valueToSet) as BooleanAttribute;
    }
  }

  sealed class UnaryLogicOperationFactory : OperationFactory
  {
    public UnaryLogicOperationFactory()
    {
      AddSignatures(new NotOperation());
    }
  }
}

namespace ParametersManager.Operations.List
{
  sealed class AddToListOperation : Operation
  {
    /// <summary>
    /// Each entry pairs a list type with its element type and, through the generic arguments, with
    /// the CLR element type and item attribute class that the cast in ExecuteOperation expects.
    /// </summary>
    internal static readonly OperationSignatureBase[] s_OperationSignatureBaseArray = new OperationSignatureBase[]
          {
               new AddToListOperationSignature<short, Int16Attribute>(ListTypeFactory._ListOfInt16Type, Int16TypeFactory._Int16Type),
              new AddToListOperationSignature<int, Int32Attribute>(ListTypeFactory._ListOfInt32Type, Int32TypeFactory._Int32Type),
              new AddToListOperationSignature<ushort, UInt16Attribute>(ListTypeFactory._ListOfUInt16Type, UInt16TypeFactory._UInt16Type),
              new AddToListOperationSignature<uint, UInt32Attribute>(ListTypeFactory._ListOfUInt32Type, UInt32TypeFactory._UInt32Type),
              new AddToListOperationSignature<string, StringAttribute>(ListTypeFactory._ListOfStringsType, StringTypeFactory._StringType)
          };

    public const string _OperationName = "AddToList";

    public AddToListOperation() : base(s_OperationSignatureBaseArray) { }

    /// <summary>
    /// The operand count is not checked: with fewer than two operands, the indexing below throws
    /// IndexOutOfRangeException, not OperandsNotValidException. On success the list operand is
    /// changed in place and null is returned.
    /// </summary>
    public override IAttribute Execute(params IAttribute[] operands)
    {
      IAttribute listOperand = operands[0];
      IAttribute itemOperand = operands[1];

      if (listOperand == null || itemOperand == null)
      {
        throw new OperandsNotValidException();
      }

      IDataType listDataType = listOperand.DataType;
      IDataType itemDataType = itemOperand.DataType;
      bool hasOperation = false;

      // A match needs exact Id equality for both the list type and the item type. Example: a list
      // of Int32 with an Int32 item selects the second entry, while a list of Int32 with an Int16
      // item matches none and throws.
      foreach (AddToListOperationSignature signature in operationSignatures)
      {
        if (listDataType.Id.Equals(signature.ListDataType.Id) &&
            itemDataType.Id.Equals(signature.ValueType.Id))
        {
          hasOperation = true;
          signature.ExecuteOperation(listOperand, itemOperand);
          break;
        }
      }

      if (!hasOperation)
      {
        throw new OperandsNotValidException();
      }

      return null;
    }
  }

  /// <summary>
  /// Claase AddToListOperationSignature
  /// </summary>
  sealed class AddToListOperationSignature<BaseType, AttributeType> : AddToListOperationSignature
    where AttributeType : ParametersManager.Valorizations.Attributes.Attribute
  {
    public AddToListOperationSignature(IDataType listDataType, IDataType valueType):base(listDataType, valueType)
    { }

    /// <summary>
    /// Casts the list to ListTemplateAttribute&lt;BaseType&gt; and the item to AttributeType, so
    /// mismatched attribute classes throw InvalidCastException.
    /// </summary>
    public override void ExecuteOperation(IAttribute listOperand, IAttribute itemOperand)
    {
      ListTemplateAttribute<BaseType> listAttribute = (ListTemplateAttribute<BaseType>)listOperand;
      AttributeType attribute = (AttributeType)itemOperand;

      // Unboxing requires the boxed value to be exactly BaseType. Example: for the short entry,
      // AsObject must return a boxed short; a boxed int would throw InvalidCastException.
      listAttribute.Add((BaseType)attribute.AsObject());
    }
  }
}
