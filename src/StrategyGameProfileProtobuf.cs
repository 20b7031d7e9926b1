/*
 * A Protocol Buffers message holding a player profile of eight fields. String properties reject
 * null, and every field defaults to empty or zero. WriteTo and CalculateSize skip fields at their
 * defaults and must agree byte for byte; the stream MergeFrom reads the same tags back, and Parser
 * builds a fresh empty instance to merge into. Equals and GetHashCode compare all eight fields.
 * Field numbers 1 to 8 fix the wire tags, so renumbering a field breaks reading bytes written
 * earlier.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

public sealed class StrategyGameProfileProtobuf : pb::IMessage<StrategyGameProfileProtobuf> {
  /// <summary>
  /// The factory hands the parser a new empty message for each parse, which the parser then fills
  /// through MergeFrom.
  /// </summary>
  private static readonly pb::MessageParser<StrategyGameProfileProtobuf> _parser = new pb::MessageParser<StrategyGameProfileProtobuf>(() => new StrategyGameProfileProtobuf());
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public StrategyGameProfileProtobuf() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public StrategyGameProfileProtobuf(StrategyGameProfileProtobuf other) : this() {
    // Copies all eight backing fields; a field added to the message must be added here too.
    id_ = other.id_;
    gold_ = other.gold_;
    diamond_ = other.diamond_;
    adsCount_ = other.adsCount_;
    mainMissionProgress_ = other.mainMissionProgress_;
    weaponId_ = other.weaponId_;
    equipId_ = other.equipId_;
    exp_ = other.exp_;
  }

  /// <summary>
  /// Shared static parser; Parser.ParseFrom reads a message from bytes or a stream.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<StrategyGameProfileProtobuf> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Takes position 0 in the reflection descriptor's message type list as this message.
    get { return global::StrategyGameProfileProtobufReflection.Descriptor.MessageTypes[0]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public StrategyGameProfileProtobuf Clone() {
    // Delegates to the copy constructor, so the copy has the same field values.
    return new StrategyGameProfileProtobuf(this);
  }

  /// <summary>Field number for the "id" field.</summary>
  public const int IdFieldNumber = 1;
  /// <summary>
  /// Starts as empty rather than null, so the Length checks below never see null.
  /// </summary>
  private string id_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public string Id {
    get { return id_; }
    set {
      // CheckNotNull throws ArgumentNullException on null, keeping the non-null invariant that the
      // Length checks rely on.
      id_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "gold" field.</summary>
  public const int GoldFieldNumber = 2;
  private int gold_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int Gold {
    get { return gold_; }
    set {
      gold_ = value;
    }
  }

  /// <summary>Field number for the "diamond" field.</summary>
  public const int DiamondFieldNumber = 3;
  private int diamond_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int Diamond {
    get { return diamond_; }
    set {
      diamond_ = value;
    }
  }

  /// <summary>Field number for the "adsCount" field.</summary>
  public const int AdsCountFieldNumber = 4;
  private int adsCount_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int AdsCount {
    get { return adsCount_; }
    set {
      adsCount_ = value;
    }
  }

  /// <summary>Field number for the "mainMissionProgress" field.</summary>
  public const int MainMissionProgressFieldNumber = 5;
  private string mainMissionProgress_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public string MainMissionProgress {
    get { return mainMissionProgress_; }
    set {
      mainMissionProgress_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "weaponId" field.</summary>
  public const int WeaponIdFieldNumber = 6;
  private string weaponId_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public string WeaponId {
    get { return weaponId_; }
    set {
      weaponId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "equipId" field.</summary>
  public const int EquipIdFieldNumber = 7;
  private string equipId_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public string EquipId {
    get { return equipId_; }
    set {
      equipId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "exp" field.</summary>
  public const int ExpFieldNumber = 8;
  private int exp_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int Exp {
    get { return exp_; }
    set {
      exp_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as StrategyGameProfileProtobuf);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(StrategyGameProfileProtobuf other) {
    // Null gives false and the same reference gives true before each field is compared by value.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Id != other.Id) return false;
    if (Gold != other.Gold) return false;
    if (Diamond != other.Diamond) return false;
    if (AdsCount != other.AdsCount) return false;
    if (MainMissionProgress != other.MainMissionProgress) return false;
    if (WeaponId != other.WeaponId) return false;
    if (EquipId != other.EquipId) return false;
    if (Exp != other.Exp) return false;
    return true;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    // XORs in only non-default fields, so two equal messages always hash alike: equal fields are
    // either both skipped or both mixed in.
    int hash = 1;
    if (Id.Length != 0) hash ^= Id.GetHashCode();
    if (Gold != 0) hash ^= Gold.GetHashCode();
    if (Diamond != 0) hash ^= Diamond.GetHashCode();
    if (AdsCount != 0) hash ^= AdsCount.GetHashCode();
    if (MainMissionProgress.Length != 0) hash ^= MainMissionProgress.GetHashCode();
    if (WeaponId.Length != 0) hash ^= WeaponId.GetHashCode();
    if (EquipId.Length != 0) hash ^= EquipId.GetHashCode();
    if (Exp != 0) hash ^= Exp.GetHashCode();
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    // Produces JSON text meant for diagnostics, not for parsing back.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    // Each tag is the field number shifted left three bits plus the wire type: Id, field 1
    // length-delimited (type 2), gives 1*8+2=10.
    if (Id.Length != 0) {
      output.WriteRawTag(10);
      output.WriteString(Id);
    }
    if (Gold != 0) {
      // Gold is field 2 as a varint (type 0), giving 2*8+0=16; the other ints follow as 24, 32 and
      // 64.
      output.WriteRawTag(16);
      output.WriteInt32(Gold);
    }
    if (Diamond != 0) {
      output.WriteRawTag(24);
      output.WriteInt32(Diamond);
    }
    if (AdsCount != 0) {
      output.WriteRawTag(32);
      output.WriteInt32(AdsCount);
    }
    if (MainMissionProgress.Length != 0) {
      // MainMissionProgress, field 5 length-delimited, gives 5*8+2=42; WeaponId and EquipId
      // likewise give 50 and 58.
      output.WriteRawTag(42);
      output.WriteString(MainMissionProgress);
    }
    if (WeaponId.Length != 0) {
      output.WriteRawTag(50);
      output.WriteString(WeaponId);
    }
    if (EquipId.Length != 0) {
      output.WriteRawTag(58);
      output.WriteString(EquipId);
    }
    if (Exp != 0) {
      output.WriteRawTag(64);
      output.WriteInt32(Exp);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (Id.Length != 0) {
      // Every field number is below 16, so each tag fits in one byte, hence the 1 added per
      // present field.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Id);
    }
    if (Gold != 0) {
      // Example: Gold = 300 needs a 2-byte varint, adding 1 + 2 = 3 bytes; a negative int32 takes
      // 10 varint bytes.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Gold);
    }
    if (Diamond != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Diamond);
    }
    if (AdsCount != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(AdsCount);
    }
    if (MainMissionProgress.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(MainMissionProgress);
    }
    if (WeaponId.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(WeaponId);
    }
    if (EquipId.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(EquipId);
    }
    if (Exp != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Exp);
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(StrategyGameProfileProtobuf other) {
    // A null source leaves this message unchanged.
    if (other == null) {
      return;
    }
    // Only non-default values overwrite, so merging cannot reset a field back to empty or zero.
    if (other.Id.Length != 0) {
      Id = other.Id;
    }
    if (other.Gold != 0) {
      Gold = other.Gold;
    }
    if (other.Diamond != 0) {
      Diamond = other.Diamond;
    }
    if (other.AdsCount != 0) {
      AdsCount = other.AdsCount;
    }
    if (other.MainMissionProgress.Length != 0) {
      MainMissionProgress = other.MainMissionProgress;
    }
    if (other.WeaponId.Length != 0) {
      WeaponId = other.WeaponId;
    }
    if (other.EquipId.Length != 0) {
      EquipId = other.EquipId;
    }
    if (other.Exp != 0) {
      Exp = other.Exp;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop; a field repeated in the
    // stream keeps its last value.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Tags this message does not know are skipped, not stored, so they are lost when the
          // message is written again.
          input.SkipLastField();
          break;
        case 10: {
          Id = input.ReadString();
          break;
        }
        case 16: {
          Gold = input.ReadInt32();
          break;
        }
        case 24: {
          Diamond = input.ReadInt32();
          break;
        }
        case 32: {
          AdsCount = input.ReadInt32();
          break;
        }
        case 42: {
          MainMissionProgress = input.ReadString();
          break;
        }
        case 50: {
          WeaponId = input.ReadString();
          break;
        }
        case 58: {
          EquipId = input.ReadString();
          break;
        }
        case 64: {
          Exp = input.ReadInt32();
          break;
        }
      }
    }
  }

}
