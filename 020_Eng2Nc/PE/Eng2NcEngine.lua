-- Eng2NcEngine.lua: the ENG to NC pipeline that Eng2NcEngine drives, over the native parse engine
-- (libEngParse.so in this folder). Eng2NcEngine looks for this file in each PE* folder beside the program.
local pipeline = nil

function CreateAnalyzerPE(dir)
    local open, err = package.loadlib(dir .. "libEngParse.so", "luaopen_EngParse")
    if not open then
        error(err)
    end
    Engine = open()
    pipeline = Engine.Create(dir)
    return pipeline
end

function DeleteAnalyzerPE()
    if pipeline ~= nil then
        Engine.Delete(pipeline)
        pipeline = nil
    end
end

function SetPipeLineName(name)
    Engine.SetName(pipeline, name)
end

function SetChannelName(name)
    Engine.SetChannel(pipeline, name)
end

function PipelineInitialize(peState)
    return Engine.Initialize(pipeline, peState)
end

function PipelineReset()
    return Engine.Reset(pipeline)
end

function LoadFile(fileName, fileType)
    return Engine.Load(pipeline, fileName, fileType)
end

function UnLoad()
    return Engine.Unload(pipeline)
end

function SynSetting(dataState)
    return Engine.Sync(pipeline, dataState)
end

function SetNcSaveInfo(infoState, dstPath, percent)
    return Engine.SetSave(pipeline, infoState, dstPath, percent)
end

function Start(mode)
    return Engine.Run(pipeline, mode)
end

function Abort()
    return Engine.Abort(pipeline)
end
