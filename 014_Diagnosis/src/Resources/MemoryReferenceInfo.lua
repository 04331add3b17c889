-- MemoryReferenceInfo.lua: snapshots of the objects a Lua state holds, for finding what keeps memory alive.
--
-- cPublications.m_cMethods.DumpMemorySnapshot(strSavePath, strExtraFileName, nMaxRescords, strRootObjectName, cRootObject)
--   Walks every object reachable from cRootObject (named strRootObjectName), or from _G and the registry when no
--   root is given, and writes one line per table, function, userdata and thread:
--       <type>: <address>\t<references>\t<first path it was reached by>
--   most referenced first, at most nMaxRescords lines (all when nMaxRescords is nil or negative), to
--   <strSavePath>/LuaMemRefInfo-All-[<time>]-[<strExtraFileName>].txt.
--
-- cPublications.m_cMethods.DumpMemorySnapshotComparedFile(strSavePath, strExtraFileName, nMaxRescords, strResultFilePathBefore, strResultFilePathAfter)
--   Reads two snapshot files and writes the objects of the later one that the earlier one does not have (the
--   objects made in between that are still alive) to <strSavePath>/LuaMemRefInfo-Compared-[<time>]-[<strExtraFileName>].txt.

cPublications = cPublications or {}
cPublications.m_cMethods = cPublications.m_cMethods or {}

local function address(o)
    return string.format("%p", o)
end

local function keyName(k)
    local tk = type(k)
    if tk == "string" then
        return "." .. k
    elseif tk == "number" or tk == "boolean" then
        return "[" .. tostring(k) .. "]"
    end
    return "[" .. tk .. ":" .. address(k) .. "]"
end

local function collect(rootName, root)
    local counts = {}
    local names = {}
    local order = {}

    local function visit(o, name)
        local t = type(o)
        if t ~= "table" and t ~= "function" and t ~= "userdata" and t ~= "thread" then
            return
        end
        if counts[o] then
            counts[o] = counts[o] + 1
            return
        end
        counts[o] = 1
        names[o] = name
        order[#order + 1] = o

        local mt = debug.getmetatable(o)
        if mt then
            visit(mt, name .. ".[metatable]")
        end
        if t == "table" then
            local weakKeys, weakValues = false, false
            if mt and type(rawget(mt, "__mode")) == "string" then
                weakKeys = string.find(rawget(mt, "__mode"), "k") ~= nil
                weakValues = string.find(rawget(mt, "__mode"), "v") ~= nil
            end
            for k, v in next, o do
                if not weakKeys then
                    visit(k, name .. ".[key]" .. keyName(k))
                end
                if not weakValues then
                    visit(v, name .. keyName(k))
                end
            end
        elseif t == "function" then
            local i = 1
            while true do
                local upName, upValue = debug.getupvalue(o, i)
                if upName == nil then
                    break
                end
                visit(upValue, name .. ".[upvalue]" .. (upName ~= "" and upName or tostring(i)))
                i = i + 1
            end
        elseif t == "userdata" then
            local uv = debug.getuservalue(o)
            if uv ~= nil then
                visit(uv, name .. ".[uservalue]")
            end
        end
    end

    if root ~= nil then
        visit(root, rootName or "root")
    else
        visit(_G, "_G")
        visit(debug.getregistry(), "registry")
    end
    return counts, names, order
end

local function timeTag()
    return os.date("%Y%m%d-%H%M%S")
end

local function openOut(strSavePath, kind, strExtraFileName)
    local path = strSavePath .. "/LuaMemRefInfo-" .. kind .. "-[" .. timeTag() .. "]-[" .. tostring(strExtraFileName or "") .. "].txt"
    local f = assert(io.open(path, "w"))
    return f, path
end

cPublications.m_cMethods.DumpMemorySnapshot = function(strSavePath, strExtraFileName, nMaxRescords, strRootObjectName, cRootObject)
    collectgarbage("collect")
    local counts, names, order = collect(strRootObjectName, cRootObject)
    table.sort(order, function(a, b)
        if counts[a] ~= counts[b] then
            return counts[a] > counts[b]
        end
        return names[a] < names[b]
    end)
    local f, path = openOut(strSavePath, "All", strExtraFileName)
    f:write("--------------------------------------------------------\n")
    f:write("-- Lua memory snapshot: " .. os.date("%Y-%m-%d %H:%M:%S") .. "\n")
    f:write("-- Root: " .. tostring(cRootObject ~= nil and (strRootObjectName or "root") or "_G, registry") .. "\n")
    f:write("-- Memory (KB): " .. string.format("%.2f", collectgarbage("count")) .. "\n")
    f:write("-- Objects: " .. #order .. "\n")
    f:write("--------------------------------------------------------\n")
    local max = tonumber(nMaxRescords) or -1
    for i, o in ipairs(order) do
        if max >= 0 and i > max then
            break
        end
        f:write(type(o) .. ": " .. address(o) .. "\t" .. counts[o] .. "\t" .. names[o] .. "\n")
    end
    f:close()
    return path
end

local function readSnapshot(path)
    local entries = {}
    local list = {}
    local f = io.open(path, "r")
    if not f then
        return entries, list
    end
    for line in f:lines() do
        local kind, addr, count, name = string.match(line, "^(%a+): (%S+)\t(%d+)\t(.*)$")
        if kind then
            local e = { kind = kind, addr = addr, count = tonumber(count), name = name, line = line }
            entries[kind .. ":" .. addr] = e
            list[#list + 1] = e
        end
    end
    f:close()
    return entries, list
end

cPublications.m_cMethods.DumpMemorySnapshotComparedFile = function(strSavePath, strExtraFileName, nMaxRescords, strResultFilePathBefore, strResultFilePathAfter)
    local before = readSnapshot(strResultFilePathBefore)
    local _, after = readSnapshot(strResultFilePathAfter)
    local added = {}
    for _, e in ipairs(after) do
        if before[e.kind .. ":" .. e.addr] == nil then
            added[#added + 1] = e
        end
    end
    local f, path = openOut(strSavePath, "Compared", strExtraFileName)
    f:write("--------------------------------------------------------\n")
    f:write("-- Objects in " .. tostring(strResultFilePathAfter) .. "\n")
    f:write("-- that are not in " .. tostring(strResultFilePathBefore) .. "\n")
    f:write("-- Objects: " .. #added .. "\n")
    f:write("--------------------------------------------------------\n")
    local max = tonumber(nMaxRescords) or -1
    for i, e in ipairs(added) do
        if max >= 0 and i > max then
            break
        end
        f:write(e.line .. "\n")
    end
    f:close()
    return path
end
