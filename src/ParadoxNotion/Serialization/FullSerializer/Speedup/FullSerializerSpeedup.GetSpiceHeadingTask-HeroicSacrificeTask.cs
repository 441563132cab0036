/*
 * Defines eight FullSerializer direct converters, one per task type, that write each task's fields
 * into a dictionary of fsData keyed by field name and read them back with explicit per-field code.
 * Every converter follows the same path: CreateInstance builds the object with its public
 * parameterless constructor, DoDeserialize then fills its fields one by one, and DoSerialize
 * writes fields out alongside the values held by a lazily built default instance of the same type.
 * A per-converter fsAotVersionInfo table lists the members with their JSON names and storage type
 * names and is exposed only through the fsIAotConverter interface. Each member call returns an
 * fsResult, and these are folded into the single result handed back to the caller.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
  using System;
  using System.Collections.Generic;
  

  /// <summary>
  /// Converter for GetSpiceHeadingTask; the generic base supplies SerializeMember and
  /// DeserializeMember, so this class only spells out the per-field steps and the instance factory.
  /// </summary>
  public class GetSpiceHeadingTask_DirectConverter : fsDirectConverter<global::GetSpiceHeadingTask>, fsIAotConverter {
    /// <summary>
    /// Member table with four entries; MemberName and JsonName are identical in each, so the JSON
    /// keys are the field names themselves, and StorageType records the field type as a string.
    /// IsConstructorPublic = true agrees with CreateInstance calling the public parameterless
    /// constructor.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {  IsConstructorPublic = true,  Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member { MemberName = "m_target", JsonName = "m_target", StorageType = "NodeCanvas.Framework.BBParameter<Spice.Direction>" }, new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }} };

    /// <summary>
    /// Explicit interface implementation, so the table is reachable only through an fsIAotConverter
    /// reference and not as a public member of the converter class.
    /// </summary>
    fsAotVersionInfo fsIAotConverter.VersionInfo {
      get { return _versionInfo; }
    }
    
    /// <summary>
    /// Static, so a single default instance is shared by every GetSpiceHeadingTask_DirectConverter
    /// object rather than one per converter.
    /// </summary>
    private static global::GetSpiceHeadingTask _defaultModel;
    private static global::GetSpiceHeadingTask defaultModel {
      get {
        // Built on first read instead of at type load; every later DoSerialize call receives this
        // same object, so any change to its fields would alter the default values passed for all
        // models serialized afterwards.
        if (_defaultModel == null) {
          _defaultModel = new global::GetSpiceHeadingTask();
        }
        return _defaultModel;
      }
    }

    /// <summary>
    /// Writes three fields under their JSON names; _node is listed in the member table and read
    /// back in DoDeserialize but has no SerializeMember call here.
    /// </summary>
    protected override fsResult DoSerialize(global::GetSpiceHeadingTask model, Dictionary<string, fsData> serialized) {
      // Starts from Success and adds each member's result, so a failure on one member shows in the
      // returned result while the remaining members are still written.
      var result = fsResult.Success;
      var defaultInst = defaultModel;
      
      // Each call passes the model's field together with the same field from the shared default
      // instance; the null and false arguments are the same for every member in this file.
      result += SerializeMember(serialized, null, "m_target", model.m_target, defaultInst.m_target, false);
      
      result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInst._isActive, false);
      
      result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInst.overrideAgent, false);
      return result;
    }


    /// <summary>
    /// Reads four members in table order into the object CreateInstance produced; model arrives by
    /// ref as the base signature requires, but this method only assigns fields on it and never
    /// replaces the object itself.
    /// </summary>
    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::GetSpiceHeadingTask model) {
      var result = fsResult.Success;
      
      // Pattern repeated for every member: copy the field into a local, let DeserializeMember
      // update the local by ref, then store it back. The store runs regardless of the returned
      // result, so the field ends up holding whatever the call left in the local.
      NodeCanvas.Framework.BBParameter<Spice.Direction> m_target = model.m_target;
      result += DeserializeMember(data, null, "m_target", ref m_target);
      model.m_target = m_target;      
      NodeCanvas.Framework.Node _node = model._node;
      result += DeserializeMember(data, null, "_node", ref _node);
      model._node = _node;      
      System.Boolean _isActive = model._isActive;
      result += DeserializeMember(data, null, "_isActive", ref _isActive);
      model._isActive = _isActive;      
      NodeCanvas.Framework.Task.TaskAgent overrideAgent = model.overrideAgent;
      result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
      model.overrideAgent = overrideAgent;      
      return result;
    }

    /// <summary>
    /// Ignores both data and storageType and returns a new GetSpiceHeadingTask each time;
    /// DoDeserialize fills it afterwards.
    /// </summary>
    public override object CreateInstance(fsData data, Type storageType) {
      return new global::GetSpiceHeadingTask();
    }
  }

  /// <summary>
  /// Converter for GetThrallRevealPathTask, built the same way as the others here, with three
  /// BBParameter members ahead of the shared _node, _isActive and overrideAgent entries.
  /// </summary>
  public class GetThrallRevealPathTask_DirectConverter : fsDirectConverter<global::GetThrallRevealPathTask>, fsIAotConverter {
    /// <summary>
    /// Six entries; m_numSteps and m_numPredictedReveals share the storage type string
    /// "NodeCanvas.Framework.BBParameter&lt;int&gt;", and JSON names again equal field names.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {  IsConstructorPublic = true,  Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member { MemberName = "m_pathTarget", JsonName = "m_pathTarget", StorageType = "NodeCanvas.Framework.BBParameter<SimplePathAgent>" }, new fsAotVersionInfo.Member { MemberName = "m_numSteps", JsonName = "m_numSteps", StorageType = "NodeCanvas.Framework.BBParameter<int>" }, new fsAotVersionInfo.Member { MemberName = "m_numPredictedReveals", JsonName = "m_numPredictedReveals", StorageType = "NodeCanvas.Framework.BBParameter<int>" }, new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }} };

    fsAotVersionInfo fsIAotConverter.VersionInfo {
      get { return _versionInfo; }
    }
    
    /// <summary>
    /// Each converter class has its own static default, so this instance is separate from the
    /// defaults kept by the other converters in this namespace.
    /// </summary>
    private static global::GetThrallRevealPathTask _defaultModel;
    private static global::GetThrallRevealPathTask defaultModel {
      get {
        if (_defaultModel == null) {
          _defaultModel = new global::GetThrallRevealPathTask();
        }
        return _defaultModel;
      }
    }

    /// <summary>
    /// Writes five fields in table order, leaving out _node, so serialized receives five keys while
    /// DoDeserialize asks for six names.
    /// </summary>
    protected override fsResult DoSerialize(global::GetThrallRevealPathTask model, Dictionary<string, fsData> serialized) {
      var result = fsResult.Success;
      var defaultInst = defaultModel;
      
      result += SerializeMember(serialized, null, "m_pathTarget", model.m_pathTarget, defaultInst.m_pathTarget, false);
      
      // The two integer parameters are passed as whole BBParameter<int> objects, not as their int
      // values, along with the default instance's objects for the same fields.
      result += SerializeMember(serialized, null, "m_numSteps", model.m_numSteps, defaultInst.m_numSteps, false);
      
      result += SerializeMember(serialized, null, "m_numPredictedReveals", model.m_numPredictedReveals, defaultInst.m_numPredictedReveals, false);
      
      result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInst._isActive, false);
      
      result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInst.overrideAgent, false);
      return result;
    }


    /// <summary>
    /// Restores six members in table order; the locals are declared as System.Int32 and
    /// System.Boolean where the table spells int and bool, which name the same types.
    /// </summary>
    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::GetThrallRevealPathTask model) {
      var result = fsResult.Success;
      
      // m_pathTarget is read first, ahead of the two counts, matching its position in the member
      // table.
      NodeCanvas.Framework.BBParameter<SimplePathAgent> m_pathTarget = model.m_pathTarget;
      result += DeserializeMember(data, null, "m_pathTarget", ref m_pathTarget);
      model.m_pathTarget = m_pathTarget;      
      NodeCanvas.Framework.BBParameter<System.Int32> m_numSteps = model.m_numSteps;
      result += DeserializeMember(data, null, "m_numSteps", ref m_numSteps);
      model.m_numSteps = m_numSteps;      
      NodeCanvas.Framework.BBParameter<System.Int32> m_numPredictedReveals = model.m_numPredictedReveals;
      result += DeserializeMember(data, null, "m_numPredictedReveals", ref m_numPredictedReveals);
      model.m_numPredictedReveals = m_numPredictedReveals;      
      // _node is read back here even though DoSerialize of this converter writes no _node key.
      NodeCanvas.Framework.Node _node = model._node;
      result += DeserializeMember(data, null, "_node", ref _node);
      model._node = _node;      
      System.Boolean _isActive = model._isActive;
      result += DeserializeMember(data, null, "_isActive", ref _isActive);
      model._isActive = _isActive;      
      NodeCanvas.Framework.Task.TaskAgent overrideAgent = model.overrideAgent;
      result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
      model.overrideAgent = overrideAgent;      
      return result;
    }

    /// <summary>
    /// Always returns a fresh GetThrallRevealPathTask without looking at data; field values come
    /// only from the following DoDeserialize call.
    /// </summary>
    public override object CreateInstance(fsData data, Type storageType) {
      return new global::GetThrallRevealPathTask();
    }
  }

  /// <summary>
  /// Converter for GetTrialCardsForAdventureTask, the largest in this file with ten member table
  /// entries.
  /// </summary>
  public class GetTrialCardsForAdventureTask_DirectConverter : fsDirectConverter<global::GetTrialCardsForAdventureTask>, fsIAotConverter {
    /// <summary>
    /// m_condition is stored as a ConditionTask, m_targetList as a BBParameter wrapping a
    /// List&lt;CardLink&gt;, and m_resultFilters as a plain List&lt;GetCardsTask.ResultFilter&gt;
    /// with no BBParameter around it.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {  IsConstructorPublic = true,  Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member { MemberName = "m_condition", JsonName = "m_condition", StorageType = "NodeCanvas.Framework.ConditionTask" }, new fsAotVersionInfo.Member { MemberName = "m_includeFallback", JsonName = "m_includeFallback", StorageType = "NodeCanvas.Framework.BBParameter<bool>" }, new fsAotVersionInfo.Member { MemberName = "m_num", JsonName = "m_num", StorageType = "NodeCanvas.Framework.BBParameter<int>" }, new fsAotVersionInfo.Member { MemberName = "m_target", JsonName = "m_target", StorageType = "NodeCanvas.Framework.BBParameter<CardLink>" }, new fsAotVersionInfo.Member { MemberName = "m_targetList", JsonName = "m_targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>" }, new fsAotVersionInfo.Member { MemberName = "m_optimisedSearch", JsonName = "m_optimisedSearch", StorageType = "NodeCanvas.Framework.BBParameter<bool>" }, new fsAotVersionInfo.Member { MemberName = "m_resultFilters", JsonName = "m_resultFilters", StorageType = "System.Collections.Generic.List<GetCardsTask.ResultFilter>" }, new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }} };

    fsAotVersionInfo fsIAotConverter.VersionInfo {
      get { return _versionInfo; }
    }
    
    /// <summary>
    /// Default instance used only by DoSerialize of this converter; created once and then reused.
    /// </summary>
    private static global::GetTrialCardsForAdventureTask _defaultModel;
    private static global::GetTrialCardsForAdventureTask defaultModel {
      get {
        if (_defaultModel == null) {
          _defaultModel = new global::GetTrialCardsForAdventureTask();
        }
        return _defaultModel;
      }
    }

    /// <summary>
    /// Writes nine fields, every table entry except _node, in the same order as the table.
    /// </summary>
    protected override fsResult DoSerialize(global::GetTrialCardsForAdventureTask model, Dictionary<string, fsData> serialized) {
      var result = fsResult.Success;
      var defaultInst = defaultModel;
      
      // m_condition holds another task object; this converter passes it to SerializeMember whole
      // and has no code of its own for that task's fields.
      result += SerializeMember(serialized, null, "m_condition", model.m_condition, defaultInst.m_condition, false);
      
      result += SerializeMember(serialized, null, "m_includeFallback", model.m_includeFallback, defaultInst.m_includeFallback, false);
      
      result += SerializeMember(serialized, null, "m_num", model.m_num, defaultInst.m_num, false);
      
      result += SerializeMember(serialized, null, "m_target", model.m_target, defaultInst.m_target, false);
      
      // m_targetList is passed as a single BBParameter object, so the list inside it is not walked
      // here.
      result += SerializeMember(serialized, null, "m_targetList", model.m_targetList, defaultInst.m_targetList, false);
      
      result += SerializeMember(serialized, null, "m_optimisedSearch", model.m_optimisedSearch, defaultInst.m_optimisedSearch, false);
      
      // The filter list goes through one SerializeMember call; its elements are not handled by
      // this converter.
      result += SerializeMember(serialized, null, "m_resultFilters", model.m_resultFilters, defaultInst.m_resultFilters, false);
      
      result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInst._isActive, false);
      
      result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInst.overrideAgent, false);
      return result;
    }


    /// <summary>
    /// Ten reads in table order, each following the copy, ref, write-back pattern; the three
    /// BBParameter&lt;bool&gt; and BBParameter&lt;int&gt; locals use System type names.
    /// </summary>
    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::GetTrialCardsForAdventureTask model) {
      var result = fsResult.Success;
      
      // The local starts as the model's existing ConditionTask reference, and the assignment below
      // stores whatever reference DeserializeMember leaves behind.
      NodeCanvas.Framework.ConditionTask m_condition = model.m_condition;
      result += DeserializeMember(data, null, "m_condition", ref m_condition);
      model.m_condition = m_condition;      
      NodeCanvas.Framework.BBParameter<System.Boolean> m_includeFallback = model.m_includeFallback;
      result += DeserializeMember(data, null, "m_includeFallback", ref m_includeFallback);
      model.m_includeFallback = m_includeFallback;      
      NodeCanvas.Framework.BBParameter<System.Int32> m_num = model.m_num;
      result += DeserializeMember(data, null, "m_num", ref m_num);
      model.m_num = m_num;      
      NodeCanvas.Framework.BBParameter<CardLink> m_target = model.m_target;
      result += DeserializeMember(data, null, "m_target", ref m_target);
      model.m_target = m_target;      
      NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>> m_targetList = model.m_targetList;
      result += DeserializeMember(data, null, "m_targetList", ref m_targetList);
      model.m_targetList = m_targetList;      
      NodeCanvas.Framework.BBParameter<System.Boolean> m_optimisedSearch = model.m_optimisedSearch;
      result += DeserializeMember(data, null, "m_optimisedSearch", ref m_optimisedSearch);
      model.m_optimisedSearch = m_optimisedSearch;      
      // The list local starts as the model's current list reference; the assignment after the call
      // stores whichever list reference the call leaves in the local, replaced or not.
      System.Collections.Generic.List<GetCardsTask.ResultFilter> m_resultFilters = model.m_resultFilters;
      result += DeserializeMember(data, null, "m_resultFilters", ref m_resultFilters);
      model.m_resultFilters = m_resultFilters;      
      NodeCanvas.Framework.Node _node = model._node;
      result += DeserializeMember(data, null, "_node", ref _node);
      model._node = _node;      
      System.Boolean _isActive = model._isActive;
      result += DeserializeMember(data, null, "_isActive", ref _isActive);
      model._isActive = _isActive;      
      NodeCanvas.Framework.Task.TaskAgent overrideAgent = model.overrideAgent;
      result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
      model.overrideAgent = overrideAgent;      
      return result;
    }

    /// <summary>
    /// Builds the object without reading data; since IsConstructorPublic is true in the table, the
    /// public parameterless constructor is the one used.
    /// </summary>
    public override object CreateInstance(fsData data, Type storageType) {
      return new global::GetTrialCardsForAdventureTask();
    }
  }

  /// <summary>
  /// Converter for GetTrialDifficultyFromDealerCard, with the same four-member shape as the
  /// GetSpiceHeadingTask converter except that m_target holds a BBParameter&lt;int&gt;.
  /// </summary>
  public class GetTrialDifficultyFromDealerCard_DirectConverter : fsDirectConverter<global::GetTrialDifficultyFromDealerCard>, fsIAotConverter {
    /// <summary>
    /// Four entries; the storage type for m_target is written
    /// "NodeCanvas.Framework.BBParameter&lt;int&gt;" while DoDeserialize declares it with
    /// System.Int32.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {  IsConstructorPublic = true,  Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member { MemberName = "m_target", JsonName = "m_target", StorageType = "NodeCanvas.Framework.BBParameter<int>" }, new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }} };

    fsAotVersionInfo fsIAotConverter.VersionInfo {
      get { return _versionInfo; }
    }
    
    /// <summary>
    /// Shared static default for this type, created lazily by the property below.
    /// </summary>
    private static global::GetTrialDifficultyFromDealerCard _defaultModel;
    private static global::GetTrialDifficultyFromDealerCard defaultModel {
      get {
        if (_defaultModel == null) {
          _defaultModel = new global::GetTrialDifficultyFromDealerCard();
        }
        return _defaultModel;
      }
    }

    /// <summary>
    /// Three fields are written; as in the other converters, _node is left out of the output.
    /// </summary>
    protected override fsResult DoSerialize(global::GetTrialDifficultyFromDealerCard model, Dictionary<string, fsData> serialized) {
      var result = fsResult.Success;
      var defaultInst = defaultModel;
      
      result += SerializeMember(serialized, null, "m_target", model.m_target, defaultInst.m_target, false);
      
      result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInst._isActive, false);
      
      result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInst.overrideAgent, false);
      return result;
    }


    /// <summary>
    /// Reads m_target, _node, _isActive and overrideAgent in table order into the instance from
    /// CreateInstance.
    /// </summary>
    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::GetTrialDifficultyFromDealerCard model) {
      var result = fsResult.Success;
      
      NodeCanvas.Framework.BBParameter<System.Int32> m_target = model.m_target;
      result += DeserializeMember(data, null, "m_target", ref m_target);
      model.m_target = m_target;      
      NodeCanvas.Framework.Node _node = model._node;
      result += DeserializeMember(data, null, "_node", ref _node);
      model._node = _node;      
      System.Boolean _isActive = model._isActive;
      result += DeserializeMember(data, null, "_isActive", ref _isActive);
      model._isActive = _isActive;      
      NodeCanvas.Framework.Task.TaskAgent overrideAgent = model.overrideAgent;
      result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
      model.overrideAgent = overrideAgent;      
      return result;
    }

    /// <summary>
    /// Returns a new GetTrialDifficultyFromDealerCard on every call, independent of the incoming
    /// data.
    /// </summary>
    public override object CreateInstance(fsData data, Type storageType) {
      return new global::GetTrialDifficultyFromDealerCard();
    }
  }

  /// <summary>
  /// Converter for GetTrialKeywordsTask, whose two own members are both list-valued blackboard
  /// parameters: a list of CardLink and a list of Keyword.
  /// </summary>
  public class GetTrialKeywordsTask_DirectConverter : fsDirectConverter<global::GetTrialKeywordsTask>, fsIAotConverter {
    /// <summary>
    /// Five entries; m_source and m_target have different element types, so their storage type
    /// strings differ even though both wrap a List.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {  IsConstructorPublic = true,  Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member { MemberName = "m_source", JsonName = "m_source", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>" }, new fsAotVersionInfo.Member { MemberName = "m_target", JsonName = "m_target", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Keyword>>" }, new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }} };

    fsAotVersionInfo fsIAotConverter.VersionInfo {
      get { return _versionInfo; }
    }
    
    /// <summary>
    /// Default instance for GetTrialKeywordsTask, read by DoSerialize and never written by this
    /// converter.
    /// </summary>
    private static global::GetTrialKeywordsTask _defaultModel;
    private static global::GetTrialKeywordsTask defaultModel {
      get {
        if (_defaultModel == null) {
          _defaultModel = new global::GetTrialKeywordsTask();
        }
        return _defaultModel;
      }
    }

    /// <summary>
    /// Writes m_source, m_target, _isActive and overrideAgent, four keys in table order without
    /// _node.
    /// </summary>
    protected override fsResult DoSerialize(global::GetTrialKeywordsTask model, Dictionary<string, fsData> serialized) {
      var result = fsResult.Success;
      var defaultInst = defaultModel;
      
      // m_source is passed as one BBParameter object together with the default instance's
      // m_source.
      result += SerializeMember(serialized, null, "m_source", model.m_source, defaultInst.m_source, false);
      
      result += SerializeMember(serialized, null, "m_target", model.m_target, defaultInst.m_target, false);
      
      result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInst._isActive, false);
      
      result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInst.overrideAgent, false);
      return result;
    }


    /// <summary>
    /// Restores five members; m_source is read before m_target, following the table.
    /// </summary>
    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::GetTrialKeywordsTask model) {
      var result = fsResult.Success;
      
      NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>> m_source = model.m_source;
      result += DeserializeMember(data, null, "m_source", ref m_source);
      model.m_source = m_source;      
      NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Keyword>> m_target = model.m_target;
      result += DeserializeMember(data, null, "m_target", ref m_target);
      model.m_target = m_target;      
      NodeCanvas.Framework.Node _node = model._node;
      result += DeserializeMember(data, null, "_node", ref _node);
      model._node = _node;      
      System.Boolean _isActive = model._isActive;
      result += DeserializeMember(data, null, "_isActive", ref _isActive);
      model._isActive = _isActive;      
      NodeCanvas.Framework.Task.TaskAgent overrideAgent = model.overrideAgent;
      result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
      model.overrideAgent = overrideAgent;      
      return result;
    }

    /// <summary>
    /// Ignores data and storageType and creates a new GetTrialKeywordsTask.
    /// </summary>
    public override object CreateInstance(fsData data, Type storageType) {
      return new global::GetTrialKeywordsTask();
    }
  }

  /// <summary>
  /// Converter for GetTrialsUnusedTask, with one integer blackboard parameter besides the shared
  /// task fields.
  /// </summary>
  public class GetTrialsUnusedTask_DirectConverter : fsDirectConverter<global::GetTrialsUnusedTask>, fsIAotConverter {
    /// <summary>
    /// Four entries; m_unusedTrialCount is stored as "NodeCanvas.Framework.BBParameter&lt;int&gt;".
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {  IsConstructorPublic = true,  Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member { MemberName = "m_unusedTrialCount", JsonName = "m_unusedTrialCount", StorageType = "NodeCanvas.Framework.BBParameter<int>" }, new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }} };

    fsAotVersionInfo fsIAotConverter.VersionInfo {
      get { return _versionInfo; }
    }
    
    /// <summary>
    /// Static default, one per converter type, shared across all instances of this converter.
    /// </summary>
    private static global::GetTrialsUnusedTask _defaultModel;
    private static global::GetTrialsUnusedTask defaultModel {
      get {
        if (_defaultModel == null) {
          _defaultModel = new global::GetTrialsUnusedTask();
        }
        return _defaultModel;
      }
    }

    /// <summary>
    /// Writes three keys: m_unusedTrialCount, _isActive and overrideAgent.
    /// </summary>
    protected override fsResult DoSerialize(global::GetTrialsUnusedTask model, Dictionary<string, fsData> serialized) {
      var result = fsResult.Success;
      var defaultInst = defaultModel;
      
      result += SerializeMember(serialized, null, "m_unusedTrialCount", model.m_unusedTrialCount, defaultInst.m_unusedTrialCount, false);
      
      result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInst._isActive, false);
      
      result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInst.overrideAgent, false);
      return result;
    }


    /// <summary>
    /// Reads four keys, including _node, which DoSerialize here does not write.
    /// </summary>
    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::GetTrialsUnusedTask model) {
      var result = fsResult.Success;
      
      // The whole BBParameter object is read back through the ref local, not just its integer
      // value.
      NodeCanvas.Framework.BBParameter<System.Int32> m_unusedTrialCount = model.m_unusedTrialCount;
      result += DeserializeMember(data, null, "m_unusedTrialCount", ref m_unusedTrialCount);
      model.m_unusedTrialCount = m_unusedTrialCount;      
      NodeCanvas.Framework.Node _node = model._node;
      result += DeserializeMember(data, null, "_node", ref _node);
      model._node = _node;      
      System.Boolean _isActive = model._isActive;
      result += DeserializeMember(data, null, "_isActive", ref _isActive);
      model._isActive = _isActive;      
      NodeCanvas.Framework.Task.TaskAgent overrideAgent = model.overrideAgent;
      result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
      model.overrideAgent = overrideAgent;      
      return result;
    }

    /// <summary>
    /// Always returns a new GetTrialsUnusedTask; DoDeserialize supplies its field values.
    /// </summary>
    public override object CreateInstance(fsData data, Type storageType) {
      return new global::GetTrialsUnusedTask();
    }
  }

  /// <summary>
  /// Converter for GuardianAngelTask, whose own member m_confirmTask holds another task typed as
  /// ActionTask.
  /// </summary>
  public class GuardianAngelTask_DirectConverter : fsDirectConverter<global::GuardianAngelTask>, fsIAotConverter {
    /// <summary>
    /// Four entries; m_confirmTask is stored as "NodeCanvas.Framework.ActionTask", a task object
    /// rather than a BBParameter.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {  IsConstructorPublic = true,  Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member { MemberName = "m_confirmTask", JsonName = "m_confirmTask", StorageType = "NodeCanvas.Framework.ActionTask" }, new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }} };

    fsAotVersionInfo fsIAotConverter.VersionInfo {
      get { return _versionInfo; }
    }
    
    /// <summary>
    /// Lazily created default GuardianAngelTask shared by all converters of this class.
    /// </summary>
    private static global::GuardianAngelTask _defaultModel;
    private static global::GuardianAngelTask defaultModel {
      get {
        if (_defaultModel == null) {
          _defaultModel = new global::GuardianAngelTask();
        }
        return _defaultModel;
      }
    }

    /// <summary>
    /// Writes m_confirmTask, _isActive and overrideAgent; the nested ActionTask is passed to
    /// SerializeMember as a whole.
    /// </summary>
    protected override fsResult DoSerialize(global::GuardianAngelTask model, Dictionary<string, fsData> serialized) {
      var result = fsResult.Success;
      var defaultInst = defaultModel;
      
      result += SerializeMember(serialized, null, "m_confirmTask", model.m_confirmTask, defaultInst.m_confirmTask, false);
      
      result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInst._isActive, false);
      
      result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInst.overrideAgent, false);
      return result;
    }


    /// <summary>
    /// Reads four members in table order; m_confirmTask is read back into a local of type
    /// ActionTask before being stored on the model.
    /// </summary>
    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::GuardianAngelTask model) {
      var result = fsResult.Success;
      
      // The local starts with the model's current ActionTask reference, and the assignment below
      // stores whatever reference DeserializeMember returns through the ref.
      NodeCanvas.Framework.ActionTask m_confirmTask = model.m_confirmTask;
      result += DeserializeMember(data, null, "m_confirmTask", ref m_confirmTask);
      model.m_confirmTask = m_confirmTask;      
      NodeCanvas.Framework.Node _node = model._node;
      result += DeserializeMember(data, null, "_node", ref _node);
      model._node = _node;      
      System.Boolean _isActive = model._isActive;
      result += DeserializeMember(data, null, "_isActive", ref _isActive);
      model._isActive = _isActive;      
      NodeCanvas.Framework.Task.TaskAgent overrideAgent = model.overrideAgent;
      result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
      model.overrideAgent = overrideAgent;      
      return result;
    }

    /// <summary>
    /// Creates a new GuardianAngelTask without using data or storageType.
    /// </summary>
    public override object CreateInstance(fsData data, Type storageType) {
      return new global::GuardianAngelTask();
    }
  }

  /// <summary>
  /// Converter for HeroicSacrificeTask, whose own member m_cardTask has storage type
  /// ActionTaskCard, written without a namespace both in the table and in DoDeserialize.
  /// </summary>
  public class HeroicSacrificeTask_DirectConverter : fsDirectConverter<global::HeroicSacrificeTask>, fsIAotConverter {
    /// <summary>
    /// Four entries, the same shape as the other single-member converters here, with m_cardTask
    /// first.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {  IsConstructorPublic = true,  Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member { MemberName = "m_cardTask", JsonName = "m_cardTask", StorageType = "ActionTaskCard" }, new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }} };

    fsAotVersionInfo fsIAotConverter.VersionInfo {
      get { return _versionInfo; }
    }
    
    /// <summary>
    /// Default HeroicSacrificeTask read by DoSerialize; built on first access and kept for the life
    /// of the process.
    /// </summary>
    private static global::HeroicSacrificeTask _defaultModel;
    private static global::HeroicSacrificeTask defaultModel {
      get {
        if (_defaultModel == null) {
          _defaultModel = new global::HeroicSacrificeTask();
        }
        return _defaultModel;
      }
    }

    /// <summary>
    /// Writes three keys, m_cardTask, _isActive and overrideAgent, each paired with the matching
    /// field of the default instance.
    /// </summary>
    protected override fsResult DoSerialize(global::HeroicSacrificeTask model, Dictionary<string, fsData> serialized) {
      var result = fsResult.Success;
      var defaultInst = defaultModel;
      
      result += SerializeMember(serialized, null, "m_cardTask", model.m_cardTask, defaultInst.m_cardTask, false);
      
      result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInst._isActive, false);
      
      result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInst.overrideAgent, false);
      return result;
    }


    /// <summary>
    /// Reads m_cardTask, _node, _isActive and overrideAgent in table order, each through a ref
    /// local that is written back to the model.
    /// </summary>
    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::HeroicSacrificeTask model) {
      var result = fsResult.Success;
      
      ActionTaskCard m_cardTask = model.m_cardTask;
      result += DeserializeMember(data, null, "m_cardTask", ref m_cardTask);
      model.m_cardTask = m_cardTask;      
      NodeCanvas.Framework.Node _node = model._node;
      result += DeserializeMember(data, null, "_node", ref _node);
      model._node = _node;      
      System.Boolean _isActive = model._isActive;
      result += DeserializeMember(data, null, "_isActive", ref _isActive);
      model._isActive = _isActive;      
      NodeCanvas.Framework.Task.TaskAgent overrideAgent = model.overrideAgent;
      result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
      model.overrideAgent = overrideAgent;      
      return result;
    }

    /// <summary>
    /// Returns a new HeroicSacrificeTask on every call; DoDeserialize fills in its fields
    /// afterwards.
    /// </summary>
    public override object CreateInstance(fsData data, Type storageType) {
      return new global::HeroicSacrificeTask();
    }
  }
}
