/*
 * Maps each kind of CAM object to a strategy that edits that object on a panel, and runs those
 * edits over a list of objects. For each object, StrategyContext asks StrategyFactory for a new
 * strategy chosen by the object's ObjectType, stores it in a field, and then calls Move or Mirror
 * on it with the panel. On AbstractStrategy every operation except Move throws
 * NotSupportedException unless a subclass overrides it, so a caller may only use the operations
 * the concrete strategy implements. Move is abstract, so every subclass has to supply it.
 */
using System.Collections.Generic;
using netCore.Strategy.Impl;
using netDxf;
using netHole;
using netHoleModel;
using netModel.netG;

namespace netCore.Strategy
{
    /// <summary>
    /// 实时调整参数用的策略类
    /// </summary>
    /// <remarks>
    /// ////接收完成，保存，实时展示，模拟运行，实时调整参数，罗列功能，需要时表，机台显示
    /// </remarks>
    public abstract class AbstractStrategy
    {
        /// <summary>
        /// 1、接收完成
        /// </summary>
        /// <remarks>
        /// 1、将需要接收的对象全部加入总的集合中用来渲染
        /// 
        /// ＜展示＞
        /// </remarks>
        public virtual void Collect() { throw new System.NotSupportedException(); }

        /// <summary>
        /// 2、实时渲染
        /// </summary>
        public virtual void DrawRealTime() { throw new System.NotSupportedException(); }

        /// <summary>
        /// 4、模拟-需要写得比较灵活，默认不实现，子类如果需要选择性实现
        /// </summary>
        /// <returns></returns>
        public virtual void Simu() { throw new System.NotSupportedException(); }

        /// <summary>
        /// 5、获取需参数
        /// </summary>
        /// <returns></returns>
        public virtual object GetParam() { throw new System.NotSupportedException(); }

        /// <summary>
        /// 6、保存参数
        /// </summary>
        /// <param name="param"></param>
        public virtual void SaveParam(object param) { throw new System.NotSupportedException(); }

        /// <summary>
        /// 7、移动（默认不调用）
        /// </summary>
        /// <param name="camObject"></param>
        public abstract void Move(CBasePanel panel, BaseCamObject camObject);

        /// <summary>
        /// 8、旋转（默认不调用）
        /// </summary>
        /// <param name="rAngle"></param>
        public virtual void Rotate(CBasePanel panel, BaseCamObject oldBaseCamObject, Vector3 normal,
          double rAngle, Vector3 delPtV) { throw new System.NotSupportedException(); }

        /// <summary>
        /// 9、镜像（默认不调用）
        /// </summary>
        /// <param name="mirrorPlane"></param>
        public virtual void Mirror(CBasePanel panel, BaseCamObject oldBaseCamObject, MirrorPlane mirrorPlane, Vector3 delPtV) { throw new System.NotSupportedException(); }
    }


    /// <summary>
    /// 策略工厂
    /// </summary>
    public class StrategyFactory
    {
        /// <summary>
        /// 根据枚举返回对应的实例
        /// </summary>
        /// <param name="strategyType"></param>
        /// <returns></returns>
        public static AbstractStrategy CreateInstance(CamObjectType strategyType)
        {
            // Every branch creates a new instance, and any unlisted type falls to OtherStrategy,
            // so this method never returns null and never shares a strategy between calls.
            switch (strategyType)
            {
                case CamObjectType.HOLE:
                    return new HoleStrategy();
                case CamObjectType.OBLIQUEHOLE:
                    return new ObliqueHoleStrategy();
                case CamObjectType.SLOT:
                    return new SlotStrategy();
                case CamObjectType.OBLIQUESLOT:
                    return new ObliqueSlotStrategy();
                case CamObjectType.LOCK:
                    return new LockStrategy();
                case CamObjectType.LAMELLO:
                    return new LamelloStrategy();
                case CamObjectType.MILLING:
                    return new MillingStrategy();
                case CamObjectType.DOORHANDLE:
                    return new DoorHandleStrategy();
                case CamObjectType.DOORGEMEL:
                    return new DoorGemelStrategy();
                case CamObjectType.DOORHINGE:
                    return new DoorHingeStrategy();
                case CamObjectType.DOORLOCK:
                    return new DoorLockStrategy();
                case CamObjectType.DOORSTRAIGHTENER:
                    return new DoorStraightenerStrategy();
                case CamObjectType.DOORKEYHOLE:
                    return new DoorKeyHoleStrategy();
                case CamObjectType.HEAVENANDEARTHSIDE:
                    return new HeavenEarthSideStrategy();
                case CamObjectType.HEAVENANDEARTHUP:
                    return new HeavenEarthUpStrategy();
                case CamObjectType.UNIVERSALSLOT:
                    return new UniversalSlotStrategy();
                case CamObjectType.DOORCLOSER:
                    return new DoorCloserStrategy();
                case CamObjectType.SKELETALLINE:
                    return new SkeletalLineStrategy();
                case CamObjectType.WINDOWBLIND:
                    return new WindowBlindStrategy();
                case CamObjectType.WAISTDOWEL:
                    return new WaistDowelStrategy();
                case CamObjectType.DOVETAIL:
                    return new DovetailStrategy();
                case CamObjectType.TENONJOINTCNIFE:
                    return new TenonJointKnifeStrategy();
                case CamObjectType.CUSTOMDIAGRAM:
                    return new CustomDiagramStrategy();
                default:
                    return new OtherStrategy();
            }
        }
    }

    /// <summary>
    /// 上下文
    /// </summary>
    public class StrategyContext
    {
        /// <summary>
        /// Holds the strategy for the object currently being processed. It is overwritten for each
        /// element, so after a loop it refers to the last object's strategy.
        /// </summary>
        private AbstractStrategy abstractStrategy;

        private void SetStrategy(BaseCamObject camObject)
        {
            // Replaces the field with a new strategy, so no state carries over from one object's
            // strategy to the next.
            abstractStrategy = StrategyFactory.CreateInstance(camObject.ObjectType);
        }

        /// <summary>
        /// 更改
        /// </summary>
        public void Move(List<BaseCamObject> camObjects, CBasePanel panel)
        {
            // Objects are handled one at a time in list order. Each strategy edits the panel's own
            // collections, so later objects see the panel as the earlier ones left it.
            foreach (var camObject in camObjects)
            {
                SetStrategy(camObject);
                // The factory never returns null, so the null-conditional call here always runs
                // Move.
                abstractStrategy?.Move(panel, camObject);
            }
        }
        
        /// <summary>
        /// 镜像
        /// </summary>
        public List<BaseCamObject> Mirror(List<BaseCamObject> camObjects, MirrorPlane mirrorPlane, CBasePanel panel, Vector3 delPtV)
        {
            foreach (var camObject in camObjects)
            {
                // Any strategy that does not override Mirror throws NotSupportedException, and
                // that includes the four shown here. The exception ends the loop at that element,
                // and objects earlier in the list stay mirrored.
                SetStrategy(camObject);
                abstractStrategy?.Mirror(panel, camObject, mirrorPlane, delPtV);
            }

            // Returns the same list instance the caller passed in. It is not a new collection of
            // results.
            return camObjects;
        }
    }
}
